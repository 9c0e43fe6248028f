using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Suite.Tests.Common
{
    /// <summary>
    /// Runs the SQL Server stand-in (stubs/SqlServer) under Mono on 127.0.0.1 at the given port, with
    /// a self-signed certificate for 127.0.0.1 made by openssl, and stops it on Dispose. Data files
    /// (see stubs/SqlServer/Database.cs) give it initial rows. Tests that trust its certificate share
    /// the collection <see cref="TrustCollection"/>, so one's removal doesn't end another's trust.
    /// </summary>
    public sealed class SqlStandIn : IDisposable
    {
        public const string TrustCollection = "SQL Server stand-in certificate";
        public const string User = "sa";
        public const string Password = "Stand-in1";

        private static readonly Lazy<string> Certificate = new Lazy<string>(MakeCertificate);
        private readonly Process process;

        public int Port { get; private set; }

        /// <summary>PEM file of the server's certificate.</summary>
        public static string CertificatePem { get { return Path.ChangeExtension(Certificate.Value, ".pem"); } }

        public SqlStandIn(int port, params string[] dataFiles)
        {
            Port = port;
            var arguments = string.Format("--port {0} --user {1} --password {2} --cert \"{3}\" --cert-password pw",
                port, User, Password, Certificate.Value)
                + string.Concat(dataFiles.Select(f => " --data \"" + f + "\""));
            process = StandInProcess.Start("SqlServerStandIn.exe", arguments, "SQL Server");
            process.BeginErrorReadLine();
        }

        /// <summary>Data Source=127.0.0.1,port with the stand-in's user, unencrypted.</summary>
        public string ConnectionString(string database = "TORBEVIK")
        {
            return string.Format("Data Source=127.0.0.1,{0};Initial Catalog={1};User ID={2};Password={3};Pooling=false",
                Port, database, User, Password);
        }

        /// <summary>Runs a plain SELECT on the stand-in (e.g. "SELECT * FROM SomeTable").</summary>
        public DataTable Query(string sql)
        {
            var table = new DataTable();
            using (var connection = new SqlConnection(ConnectionString()))
            using (var adapter = new SqlDataAdapter(sql, connection))
            {
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// Lets Mono's TLS trust the stand-in's certificate (the current user's Mono trust store) until
        /// the result is disposed.
        /// </summary>
        public static IDisposable TrustCertificate()
        {
            return TrustCertificate(CertificatePem);
        }

        /// <summary>
        /// Lets Mono's TLS trust the certificate of the PEM file (the current user's Mono trust store)
        /// until the result is disposed.
        /// </summary>
        public static IDisposable TrustCertificate(string pem)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
            Directory.CreateDirectory(folder);
            var hash = Run("openssl", "x509 -hash -noout -in \"" + pem + "\"").Trim();
            var file = Path.Combine(folder, hash + ".0");
            File.Copy(pem, file, true);
            return new Removal(file);
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(10000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            process.Dispose();
        }

        private static string MakeCertificate()
        {
            var folder = Path.Combine(Path.GetTempPath(), "sql-standin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var pem = Path.Combine(folder, "server.pem");
            var key = Path.Combine(folder, "server.key");
            var pfx = Path.Combine(folder, "server.pfx");
            Run("openssl", string.Format("req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=127.0.0.1 -keyout \"{0}\" -out \"{1}\"", key, pem));
            Run("openssl", string.Format("pkcs12 -export -inkey \"{0}\" -in \"{1}\" -out \"{2}\" -passout pass:pw -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1", key, pem, pfx));
            return pfx;
        }

        private static string Run(string file, string arguments)
        {
            using (var run = Process.Start(new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            }))
            {
                var output = run.StandardOutput.ReadToEndAsync();
                var error = run.StandardError.ReadToEnd();
                run.WaitForExit();
                if (run.ExitCode != 0)
                    throw new InvalidOperationException(file + " failed: " + error);
                return output.Result;
            }
        }

        private sealed class Removal : IDisposable
        {
            private readonly string file;

            public Removal(string file)
            {
                this.file = file;
            }

            public void Dispose()
            {
                File.Delete(file);
            }
        }
    }
}
