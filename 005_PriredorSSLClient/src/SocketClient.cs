/*
 * A COM-visible TCP client that can move its connection to TLS, acting as either side of the
 * handshake. Operations come in blocking and Begin forms. Each Begin completes on a callback that
 * raises its event once, with an error text or null, and stays silent if the object was disposed
 * meanwhile. All I/O uses _stream, which a connect sets and an SslStream replaces when
 * authentication begins. The order is connect, optionally authenticate and wait for
 * OnEndAuthenticate, then read and write.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace Priredor.SSL.Client
{
    /// <summary>
    /// These signatures match the ISocketClientEvents methods, which ComSourceInterfaces binds to
    /// the events of the same names for COM clients.
    /// </summary>
    public delegate void ISocketClientEndConnectHandler(ISocketClient socket, String error);
    public delegate void ISocketClientEndAuthenticateHandler(ISocketClient socket, String error);
    public delegate void ISocketClientEndReadHandler(ISocketClient socket, String error, Byte[] data);
    public delegate void ISocketClientEndWriteHandler(ISocketClient socket, String error, Int32 size);

    [ComVisible(true), Guid("535A39BC-6BC6-4666-955F-56B69172E68D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ISocketClientEvents))]
    public sealed class SocketClient : ISocketClient, IDisposable
    {
        /// <summary>
        /// The address or host name given to Connect or BeginConnect; the certificate check
        /// compares it with the server's SAN entries.
        /// </summary>
        private string ServerIPAddress;
        
        /// <summary>
        /// Size of the buffer allocated for each Read or BeginRead, so one call returns at most
        /// 65536 bytes.
        /// </summary>
        private const Int32 ReadDataLengthBytes = 65536;
        private readonly TcpClient _client;
        /// <summary>
        /// Null until a connection is made, and it becomes an SslStream once authentication begins;
        /// all I/O uses whichever stream is current.
        /// </summary>
        private Stream _stream;
        private Boolean _disposed;

        // Server authentication SSL Stuff
        string ExpectedCommonName;
        /// <summary>
        /// BeginAuthenticateAsSslClient stores the expected names for the validation callback. That
        /// callback fills the fields below for GetServerCertificateValidationInfo, and
        /// ValidationState stays 0 (Unknown) until a certificate is checked.
        /// </summary>
        string ExpectedRootName;
        int ValidationState = 0;
        string CommonName = "";
        string RootName = "";
        string LastError = "";

        /// <summary>
        /// Each event fires once per matching Begin call, from its completion callback, with a null
        /// error on success.
        /// </summary>
        public event ISocketClientEndConnectHandler OnEndConnect;
        public event ISocketClientEndAuthenticateHandler OnEndAuthenticate;
        public event ISocketClientEndReadHandler OnEndRead;
        public event ISocketClientEndWriteHandler OnEndWrite;

        static SocketClient()
        {
            // A process-wide setting made once, before the type is first used; the handshakes
            // below pass their own protocol lists to SslStream.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public SocketClient()
        {
            _client = new TcpClient();
            // Keep-alive is enabled on the underlying socket before any connect.
            _client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
        }

        /// <summary>
        /// Wraps an existing TcpClient, such as an accepted one. If it is already connected its
        /// stream is taken, so IsConnected is true at once, which server-side authentication
        /// requires.
        /// </summary>
        public SocketClient(TcpClient client)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _stream = _client.Connected ? _client.GetStream() : null;
        }        

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(SocketClient));
            }
        }

        public void Dispose()
        {
            // A second call returns early. After the first, every method guarded by
            // ThrowIfDisposed throws ObjectDisposedException.
            if (_disposed)
                return;

            _stream?.Dispose();
            _client?.Dispose();            
            GC.Collect();
            GC.WaitForPendingFinalizers();
            _disposed = true;
        }

        /// <summary>
        /// Close and Dispose are the same, so a closed object cannot connect again.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Reflects only whether a stream was obtained, not the live socket state, so it stays true
        /// after the peer closes.
        /// </summary>
        public Boolean IsConnected => _stream != null;

        private void ThrowIfDisconnected()
        {
            if (!IsConnected)
            {
                throw new SocketException((Int32)SocketError.NotConnected);
            }
        }

        /// <summary>
        /// IPAddress.Parse accepts only a literal IPv4 or IPv6 address, so a host name throws
        /// FormatException here, unlike in BeginConnect.
        /// </summary>
        public void Connect(String ipAdress, int port)
        {
            ThrowIfDisposed();
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ipAdress), port);
            ServerIPAddress = ipAdress;
            _client.Connect(endPoint);
            _stream = _client.GetStream();
        }

        public void BeginConnect(String ipAdress, int port)
        {
            ThrowIfDisposed();
            // Stored before connecting. TcpClient.BeginConnect also accepts a host name, and that
            // name is then what the SAN check compares against.
            ServerIPAddress = ipAdress;
            _client.BeginConnect(ipAdress, port, ConnectCallback, _client);
        }

        private void ConnectCallback(IAsyncResult result)
        {
            // The outer catch swallows everything, including exceptions thrown by the event
            // handler, so nothing escapes onto the completion thread.
            try
            {
                var client = (TcpClient)result.AsyncState;
                String err = null;
                try
                {
                    client.EndConnect(result);
                    _stream = client.GetStream();
                }
                catch (ObjectDisposedException)
                {
                    // A disposed client means Close ran during the connect, so the callback ends
                    // without raising OnEndConnect.
                    return;
                }
                catch (Exception ex)
                {
                    err = ex.Message;
                }
                // The handler is copied to a local, so an unsubscribe between the null check and
                // the call cannot cause a null invocation.
                var endConnect = OnEndConnect;
                if (endConnect == null)
                    return;
                endConnect(this, err);
            }
            catch
            {
                // ignored
            }

        }

        /// <summary>
        /// Reads the socket's local or remote endpoint; addressFamily is the numeric AddressFamily,
        /// for example 2 with the name "InterNetwork" for IPv4.
        /// </summary>
        public void GetEndPoint(Boolean local, out Int32 addressFamily, out String addressFamilyName, out String address, out Int32 port)
        {
            ThrowIfDisposed();
            var endPoint = local
                ? (IPEndPoint)_client.Client.LocalEndPoint
                : (IPEndPoint)_client.Client.RemoteEndPoint;
            addressFamily = (Int32)endPoint.AddressFamily;
            addressFamilyName = endPoint.AddressFamily.ToString();
            address = endPoint.Address.ToString();
            port = endPoint.Port;
        }

        /// <summary>
        /// Blocks until data arrives and returns only the bytes read; an empty array means the
        /// stream reached its end.
        /// </summary>
        public Byte[] Read()
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();
            var data = new Byte[ReadDataLengthBytes];
            var size = _stream.Read(data, 0, data.Length);
            return data.Take(size).ToArray();
        }

        public void BeginRead()
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();
            var data = new Byte[ReadDataLengthBytes];
            // The stream is captured in the state so the callback ends the read on the stream that
            // started it, even if _stream is replaced meanwhile. One BeginRead gives one
            // OnEndRead, and the caller must start the next read.
            _stream.BeginRead(data, 0, data.Length, ReadCallback, new AsyncState(_stream, data));
        }

        private void ReadCallback(IAsyncResult result)
        {
            try
            {
                AsyncState asyncState = (AsyncState)result.AsyncState;
                String err = null;
                var size = 0;
                try
                {
                    size = asyncState.Stream.EndRead(result);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    err = ex.Message;
                }
                // After a failed read size stays 0, so the handler gets the error with an empty
                // array; with no handler the received bytes are dropped.
                var endRead = OnEndRead;
                if (endRead == null)
                    return;
                var resultingdata = asyncState.Data.Take(size).ToArray();
                endRead(this, err, resultingdata);
            }
            catch
            {
                // ignored
            }

        }

        public void Write(Byte[] data)
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();
            // Blocks until the whole array has been written.
            _stream.Write(data, 0, data.Length);
        }

        public void BeginWrite(Byte[] data)
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();
            _stream.BeginWrite(data, 0, data.Length, WriteCallback, new AsyncState(_stream, data));
        }

        private void WriteCallback(IAsyncResult result)
        {
            try
            {
                AsyncState asyncState = (AsyncState)result.AsyncState;
                String err = null;
                try
                {
                    asyncState.Stream.EndWrite(result);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    err = ex.Message;
                }
                var endWrite = OnEndWrite;
                if (endWrite == null)
                    return;
                // Reports the full length of the array passed to BeginWrite, also when err is set.
                endWrite(this, err, asyncState.Data.Length);
            }
            catch
            {
                // ignored
            }

        }

        /// <summary>
        /// Values are those of the current stream, in milliseconds.
        /// </summary>
        public void GetTimeouts(out Int32 readTimeout, out Int32 writeTimeout)
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();
            readTimeout = _stream.ReadTimeout;
            writeTimeout = _stream.WriteTimeout;
        }

        public void SetTimeouts(Int32 readTimeout, Int32 writeTimeout)
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();
            _stream.ReadTimeout = readTimeout;
            _stream.WriteTimeout = writeTimeout;
        }

        public Boolean IsSslActive
        {
            get
            {
                ThrowIfDisposed();
                ThrowIfDisconnected();
                // True as soon as an authentication has begun, even before the handshake finishes
                // or after it fails.
                return _stream is SslStream;
            }
        }

        /// <summary>
        /// Requires a connection with no SSL active yet. The new SslStream wraps and owns the raw
        /// network stream, and from here on reads and writes go through it, so they must wait for
        /// OnEndAuthenticate. The target host name passed is fixed; ValidateServerCertificate
        /// judges the server's identity instead.
        /// </summary>
        public void BeginAuthenticateAsSslClient(Boolean legacyTlsEnabled, string expectedCommonName, string expectedRootName)
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();
            if (_stream is SslStream)
            {
                throw new InvalidOperationException("SSL already active.");
            }
            ExpectedCommonName = expectedCommonName;
            ExpectedRootName = expectedRootName;
            _stream = new SslStream(_client.GetStream(), false, ValidateServerCertificate);
            // Legacy mode allows TLS 1.0 to 1.2 without a revocation check; otherwise only TLS 1.2
            // is allowed, with a revocation check.
            if (legacyTlsEnabled)
                ((SslStream)_stream).BeginAuthenticateAsClient("SSL.Server", null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false, AuthenticateAsClientCallback, _stream);
            else
                ((SslStream)_stream).BeginAuthenticateAsClient("SSL.Server", null, SslProtocols.Tls12, true, AuthenticateAsClientCallback, _stream);
        }

        /// <summary>
        /// Converts the certificate, grades it with ServerCertificateValidation and stores the
        /// results in fields. It returns true for every grade, so the handshake goes on and the
        /// caller reads GetServerCertificateValidationInfo to act on the result.
        /// </summary>
        private bool ValidateServerCertificate(Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            X509Certificate2 cert = new X509Certificate2(certificate);
            ValidationState = (int)ServerCertificateValidation.ValidateServerCertificate(sender, cert, ServerIPAddress, chain, sslPolicyErrors, ExpectedCommonName, ExpectedRootName, out CommonName, out RootName, out LastError);
            return true;
        }

        private void AuthenticateAsClientCallback(IAsyncResult result)
        {
            try
            {
                SslStream stream = (SslStream)result.AsyncState;
                String err = null;
                try
                {
                    stream.EndAuthenticateAsClient(result);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    // Unlike the connect, read and write callbacks, this one reports the full
                    // exception text (type, message and stack).
                    err = ex.ToString();
                }
                var endAuthenticate = OnEndAuthenticate;
                if (endAuthenticate == null)
                    return;
                endAuthenticate(this, err);
            }
            catch
            {
                // ignored
            }
        }

        public void BeginAuthenticateAsSslServer(string certificateFileName, string certificatePassword)
        {
            // Loads a certificate with its private key from a file; the disposed and connection
            // checks run only afterwards, in the private overload.
            X509Certificate2 certificate = new X509Certificate2(certificateFileName, certificatePassword);
            BeginAuthenticateAsSslServer(certificate);
        }

        /// <summary>
        /// Returns false, and starts nothing, when the store has no certificate for subjectName. A
        /// currently valid certificate is preferred; failing that, the first match is used even if
        /// it does not validate.
        /// </summary>
        public Boolean BeginAuthenticateAsSslServer(Boolean useLocalMachine, string storeName, string subjectName)
        {
            var storeLocation = useLocalMachine ? StoreLocation.LocalMachine : StoreLocation.CurrentUser;
            using (var store = new X509Store(storeName, storeLocation))
            {
                store.Open(OpenFlags.ReadOnly);
                var certificates = store.Certificates.Find(
                    X509FindType.FindBySubjectName, subjectName, true);
                if (certificates.Count > 0)
                {
                    BeginAuthenticateAsSslServer(certificates[0]);
                    return true;
                }
                var nonValidCertificates = store.Certificates.Find(
                    X509FindType.FindBySubjectName, subjectName, false);
                if (nonValidCertificates.Count > 0)
                {
                    BeginAuthenticateAsSslServer(nonValidCertificates[0]);
                    return true;
                }
            }
            return false;
        }

        private void BeginAuthenticateAsSslServer(X509Certificate2 certificate)
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();
            if (_stream is SslStream)
            {
                throw new InvalidOperationException("SSL already active.");
            }
            // Server side: TLS 1.2 only, no client certificate requested and no revocation check,
            // and ValidateClientCertificate accepts whatever is presented.
            _stream = new SslStream(_client.GetStream(), false, ValidateClientCertificate);
            ((SslStream)_stream).BeginAuthenticateAsServer(certificate, false, SslProtocols.Tls12, false, AuthenticateAsServerCallback, _stream);
        }

        private bool ValidateClientCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        /// <summary>
        /// Returns what the last server-certificate validation stored: 0 and empty strings before
        /// any, and meaningful after OnEndAuthenticate for a client-side handshake.
        /// </summary>
        public void GetServerCertificateValidationInfo(out int validationState, out string rootName, out string commonName, out string lastError)
        {
            ThrowIfDisposed();
            ThrowIfDisconnected();

            validationState = ValidationState;
            rootName = RootName;
            commonName = CommonName;
            lastError = LastError;
        }

        /// <summary>
        /// Mirrors AuthenticateAsClientCallback for the server-side handshake and raises the same
        /// OnEndAuthenticate event.
        /// </summary>
        private void AuthenticateAsServerCallback(IAsyncResult result)
        {
            try
            {
                SslStream stream = (SslStream)result.AsyncState;
                String err = null;
                try
                {
                    stream.EndAuthenticateAsServer(result);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    err = ex.ToString();
                }
                var endAuthenticate = OnEndAuthenticate;
                if (endAuthenticate == null)
                    return;
                endAuthenticate(this, err);
            }
            catch
            {
                // ignored
            }
        }
    }
}
