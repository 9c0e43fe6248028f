/*
 * Tests SocketClient over TLS on loopback. Each test instance owns a temporary folder and a
 * listener on a free port, and Dispose stops the listener and removes the folder. ConnectTls has
 * openssl make a self-signed certificate with a chosen subject alternative name, connects a
 * client, wraps the accepted socket as the server and runs both handshakes at once. ValidationInfo
 * reads back the client's validation state, root name, common name and last message. The tests
 * cover synchronous and asynchronous I/O, the read timeout, and how trust, names and expected
 * names map to ValidationStateEnum values.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Priredor.SSL.Client;
using Suite.Tests.Common;
using Xunit;

namespace Suite.Tests.Part005
{
    public class SocketClientTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "part005_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Port 0 lets the system pick a free port, read back from LocalEndpoint.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public SocketClientTests()
        {
            Directory.CreateDirectory(folder);
            listener.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            Directory.Delete(folder, true);
        }

        private void OpenSsl(string arguments)
        {
            // Runs in the folder so openssl's relative file names land there; stderr is redirected
            // to serve as the failure message.
            var start = new ProcessStartInfo("openssl", arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                // Stderr is read to the end before WaitForExit, so a full pipe buffer cannot stall
                // openssl while the test waits for it to exit.
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, error);
            }
        }

        // Makes a certificate for SSL.Server with the subject alternative name and connects a client to the listener;
        // the accepted end runs the server handshake with the certificate, which the client trusts when asked.
        private SocketClient ConnectTls(string san, out SocketClient server, out string clientError,
            bool trusted = false, string expectedCommonName = "SSL.Server", string expectedRootName = "SSL.Server")
        {
            // A one-day self-signed certificate with an unencrypted key. Only the subject
            // alternative name varies between calls; the common name is fixed as SSL.Server.
            OpenSsl("req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 1 -subj /CN=SSL.Server -addext subjectAltName=" + san);
            // Packs key and certificate into a PKCS#12 file protected by "pw", with SHA1 and 3DES
            // chosen explicitly instead of openssl's defaults.
            OpenSsl("pkcs12 -export -out cert.pfx -inkey key.pem -in cert.pem -passout pass:pw -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");

            var client = new SocketClient();
            // The connection waits in the listener's backlog, so AcceptTcpClient returns at once
            // instead of blocking.
            client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            server = new SocketClient(listener.AcceptTcpClient());

            // "unset" tells a handler that never ran apart from one that reported null, which
            // marks a handshake without error.
            string serverError = "unset", clientErr = "unset";
            var serverDone = new ManualResetEvent(false);
            var clientDone = new ManualResetEvent(false);
            server.OnEndAuthenticate += (s, e) => { serverError = e; serverDone.Set(); };
            client.OnEndAuthenticate += (s, e) => { clientErr = e; clientDone.Set(); };
            // A using over null is allowed, so trust is installed only when asked and removed once
            // the handshake is done.
            using (trusted ? SqlStandIn.TrustCertificate(Path.Combine(folder, "cert.pem")) : null)
            {
                // Both handshakes are asynchronous, so starting them one after the other on this
                // thread does not deadlock.
                server.BeginAuthenticateAsSslServer(Path.Combine(folder, "cert.pfx"), "pw");
                client.BeginAuthenticateAsSslClient(false, expectedCommonName, expectedRootName);
                // The client's event is awaited only after the server's has fired, each with its
                // own twenty seconds.
                Assert.True(serverDone.WaitOne(20000) && clientDone.WaitOne(20000), "handshake timed out");
            }
            // The server side must succeed in each case; the client's result goes back to the
            // caller.
            Assert.Null(serverError);
            clientError = clientErr;
            return client;
        }

        /// <summary>
        /// Returns the client's validation state after disposing both ends.
        /// </summary>
        private int ValidationInfo(string san, out string root, out string common, out string last,
            bool trusted = false, string expectedCommonName = "SSL.Server", string expectedRootName = "SSL.Server")
        {
            SocketClient server;
            string error;
            int state;
            using (var client = ConnectTls(san, out server, out error, trusted, expectedCommonName, expectedRootName))
            using (server)
            {
                client.GetServerCertificateValidationInfo(out state, out root, out common, out last);
            }
            return state;
        }

        [Fact]
        public void TlsClient_WritesAndReads_SyncAndAsync()
        {
            SocketClient server;
            string error;
            using (var client = ConnectTls("DNS:127.0.0.1", out server, out error))
            using (server)
            {
                Assert.Null(error);
                Assert.True(client.IsSslActive);

                client.Write(Encoding.ASCII.GetBytes("hello"));
                // A short write arrives in one Read here.
                Assert.Equal("hello", Encoding.ASCII.GetString(server.Read()));

                var written = new ManualResetEvent(false);
                var read = new ManualResetEvent(false);
                int writtenSize = -1;
                byte[] data = null;
                // Handlers are attached before BeginRead and BeginWrite, so a fast completion
                // cannot be missed.
                server.OnEndWrite += (s, e, size) => { writtenSize = size; written.Set(); };
                client.OnEndRead += (s, e, d) => { data = d; read.Set(); };
                client.BeginRead();
                server.BeginWrite(Encoding.ASCII.GetBytes("world!"));

                Assert.True(written.WaitOne(10000) && read.WaitOne(10000));
                // The write event reports the six bytes of "world!".
                Assert.Equal(6, writtenSize);
                Assert.Equal("world!", Encoding.ASCII.GetString(data));

                int family, port;
                string familyName, address;
                // With false the call reports the far end: the listener's loopback address and
                // port, in the IPv4 family.
                client.GetEndPoint(false, out family, out familyName, out address, out port);
                Assert.Equal("127.0.0.1", address);
                Assert.Equal(((IPEndPoint)listener.LocalEndpoint).Port, port);
                Assert.Equal("InterNetwork", familyName);
            }
        }

        [Fact]
        public void Read_PastTheReadTimeout_Throws()
        {
            SocketClient server;
            string error;
            using (var client = ConnectTls("DNS:127.0.0.1", out server, out error))
            using (server)
            {
                // The server never writes, so Read must fail once the 300 ms read timeout passes;
                // the five-second bound shows the timeout took effect.
                client.SetTimeouts(300, 300);
                var watch = Stopwatch.StartNew();
                Assert.NotNull(Record.Exception(() => client.Read()));
                Assert.True(watch.ElapsedMilliseconds < 5000);
            }
        }

        [Fact]
        public void ValidationInfo_ReportsTheCertificateFlags()
        {
            string root, common, last;
            var state = ValidationInfo("DNS:127.0.0.1", out root, out common, out last);

            Assert.Equal("SSL.Server", common);
            Assert.Equal("SSL.Server", root);
            Assert.Equal("", last);
            Assert.Equal((int)ServerCertificateValidation.ValidationStateEnum.UnsecureChainError, state);
        }

        [Fact]
        public void ValidationInfo_ReportsNameMismatch()
        {
            string root, common, last;
            ValidationInfo("DNS:10.1.2.3", out root, out common, out last);

            Assert.Contains("127.0.0.1 is not part of Sans", last);
            Assert.Contains("10.1.2.3", last);
        }

        [Fact]
        public void ValidationInfo_TrustedChainToAnotherRoot_ReportsChainError()
        {
            string root, common, last;
            Assert.Equal((int)ServerCertificateValidation.ValidationStateEnum.Allowed,
                ValidationInfo("DNS:SSL.Server,DNS:127.0.0.1", out root, out common, out last, true));

            // Trusted and matching gives Allowed. Asking for another root name then gives a chain
            // error, while the root reported stays the real one.
            var state = ValidationInfo("DNS:SSL.Server,DNS:127.0.0.1", out root, out common, out last, true, "SSL.Server", "Other.Root");
            Assert.Equal((int)ServerCertificateValidation.ValidationStateEnum.UnsecureChainError, state);
            Assert.Equal("SSL.Server", root);
        }

        [Fact]
        public void ValidationInfo_TrustedCertificateForAnotherCommonName_ReportsNameMismatch()
        {
            string root, common, last;
            // The same trusted certificate, but another common name is expected.
            var state = ValidationInfo("DNS:SSL.Server,DNS:127.0.0.1", out root, out common, out last, true, "Other.Server", "SSL.Server");

            Assert.Equal("SSL.Server", common);
            Assert.Equal((int)ServerCertificateValidation.ValidationStateEnum.UnsecureNameMismatch, state);
        }
    }
}
