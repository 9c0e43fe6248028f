using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Suite.Tests.Part001
{
    /// <summary>
    /// A real FTP server (Debian's python3-pyftpdlib) on 127.0.0.1 serving a temporary folder;
    /// with tls it offers AUTH TLS with a self-signed certificate made at start.
    /// </summary>
    public sealed class FtpServer : IDisposable
    {
        public const string User = "ftpuser";
        public const string Password = "ftppass";

        private const string Script = @"
import sys, os
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler, TLS_FTPHandler
from pyftpdlib.servers import FTPServer
root, port, cert = sys.argv[1], int(sys.argv[2]), sys.argv[3]
auth = DummyAuthorizer()
auth.add_user('" + User + @"', '" + Password + @"', root, perm='elradfmwMT')
handler = FTPHandler
if cert:
    from OpenSSL import crypto
    key = crypto.PKey(); key.generate_key(crypto.TYPE_RSA, 2048)
    x509 = crypto.X509(); x509.get_subject().CN = '127.0.0.1'; x509.set_serial_number(1)
    x509.gmtime_adj_notBefore(-3600); x509.gmtime_adj_notAfter(86400)
    x509.set_issuer(x509.get_subject()); x509.set_pubkey(key); x509.sign(key, 'sha256')
    with open(cert, 'wb') as f:
        f.write(crypto.dump_privatekey(crypto.FILETYPE_PEM, key) + crypto.dump_certificate(crypto.FILETYPE_PEM, x509))
    handler = TLS_FTPHandler
    handler.certfile = cert
class Handler(handler):
    def ftp_SIZE(self, path):
        # Answers SIZE in either transfer type, as most servers do.
        kept, self._current_type = self._current_type, 'i'
        try:
            return handler.ftp_SIZE(self, path)
        finally:
            self._current_type = kept
Handler.authorizer = auth
Handler.auth_failed_timeout = 0
server = FTPServer(('127.0.0.1', port), Handler)
print('ready', flush=True)
server.serve_forever()
";

        private readonly Process process;
        private readonly string baseDir;

        public string Root { get; }
        public string Host { get; }

        public FtpServer(bool tls = false)
        {
            baseDir = Path.Combine(Path.GetTempPath(), "ftp001_" + Guid.NewGuid().ToString("N"));
            Root = Path.Combine(baseDir, "root");
            Directory.CreateDirectory(Root);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = "ftp://127.0.0.1:" + port;

            var info = new ProcessStartInfo("/usr/bin/python3")
            {
                Arguments = $"-u -c \"{Script.Replace("\"", "\\\"")}\" \"{Root}\" {port} \"{(tls ? Path.Combine(baseDir, "cert.pem") : "")}\"",
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            process = Process.Start(info);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            var line = process.StandardOutput.ReadLine();
            if (line != "ready")
            {
                Dispose();
                throw new InvalidOperationException("The FTP server did not start.");
            }
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            finally
            {
                process.Dispose();
                Directory.Delete(baseDir, true);
            }
        }
    }
}
