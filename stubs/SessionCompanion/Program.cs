// Stand-in for the session companion: the client process that owns the session. It serves the activity pipe
// of the session and prints each activity message it gets; each line typed on its standard input
// (LOCK, LOCKING@seconds, UNLOCK, PING, CLOSE) is sent to the status pipe of the given process, and the
// answer is printed. It ends when its standard input closes.
// Usage: SessionCompanion.exe SESSIONGUID PROCESSID
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Suite.Stubs.SessionCompanion
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: SessionCompanion.exe SESSIONGUID PROCESSID");
                return 2;
            }

            var guid = args[0].ToLower();
            var activityPipe = "TORBEVIKClientNotificationActivityPipe_User_" + guid;
            var statusPipe = "TORBEVIKClientNotificationStatusPipe_User_" + guid + "_" + args[1];
            new Thread(() => ServeActivity(activityPipe)) { IsBackground = true }.Start();
            Console.WriteLine("Serving " + activityPipe);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }

                try
                {
                    using (var client = new NamedPipeClientStream(".", statusPipe, PipeDirection.InOut))
                    {
                        client.Connect(2000);
                        var writer = new StreamWriter(client);
                        writer.WriteLine(line);
                        writer.Flush();
                        Console.WriteLine("Reply: " + new StreamReader(client).ReadLine());
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Couldn't send " + line + ": " + e.Message);
                }
            }
            return 0;
        }

        private static void ServeActivity(string pipeName)
        {
            while (true)
            {
                using (var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte))
                {
                    server.WaitForConnection();
                    var reader = new StreamReader(server);
                    string message;
                    while ((message = reader.ReadLine()) != null)
                    {
                        Console.WriteLine("Activity: " + message);
                    }
                }
            }
        }
    }
}
