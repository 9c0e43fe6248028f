// Stand-in for Microsoft SQL Server: a small TDS endpoint on 127.0.0.1 that serves the stored
// procedures and the query the suite's parts send, from in-memory tables (see Database.cs).
//
//   mono SqlServerStandIn.exe --port 20200 --user sa --password secret
//        [--cert server.pfx [--cert-password pw]] [--data initial.txt ...]
//
// Without --cert the stand-in refuses encryption. It prints "Listening on 127.0.0.1:PORT" once it
// accepts connections and runs until it is stopped.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            string user = null, password = null, certificateFile = null, certificatePassword = "";
            var dataFiles = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--user": user = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    case "--cert": certificateFile = args[i + 1]; break;
                    case "--cert-password": certificatePassword = args[i + 1]; break;
                    case "--data": dataFiles.Add(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("Unknown option " + args[i]);
                        return 2;
                }
            }
            if (port == 0 || user == null || password == null || args.Length % 2 != 0)
            {
                Console.Error.WriteLine("Usage: SqlServerStandIn --port N --user NAME --password PW [--cert FILE.pfx [--cert-password PW]] [--data FILE ...]");
                return 2;
            }

            var database = new Database();
            database.RegisterAll();
            foreach (var file in dataFiles)
                database.Load(file);

            var certificate = certificateFile == null
                ? null
                : new X509Certificate2(certificateFile, certificatePassword, X509KeyStorageFlags.Exportable);
            new TdsServer(database, certificate, user, password).Start(port);
            Console.WriteLine("Listening on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
