/*
 * Chooses and builds the WCF client binding and endpoint address for the data provider services.
 * CreateBinding compares the server's database version with MinSecureVersion. When secure
 * transport is allowed, it probes the HTTPS port with a TCP connect and a TLS handshake, and the
 * outcome is kept in the static SecureConnectionAvailable flag. GetEndpointAddress then reads that
 * flag and the DbVersion stored by CreateBinding to return either the HTTPS or the plain HTTP
 * address, so CreateBinding must be called before it. Server certificates on the secure path are
 * judged by ValidateServerCertificate, both during the probe and through ServicePointManager.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Priredor.TORBEVIK.Contracts;
using Priredor.TORBEVIK.Contracts.Interfaces;
using Priredor.TORBEVIK.Contracts.Interfaces.Common;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using NLog;


namespace Priredor.TORBEVIK.Contracts.Configuration
{
    public static class ConfigurationFactory
    {
        /// <summary>
        /// Plain HTTP services use port 8006 and HTTPS services use 8016. Both address formats take
        /// the address as {0} and the port as {1}, and the service path segment is appended after
        /// the trailing slash.
        /// </summary>
        private static readonly int Port = 8006;
        private static readonly int SecurePort = 8016;
        private static readonly string AddressFormatSecure = @"https://{0}:{1}/dataprovider/services/";
        private static readonly string AddressFormat = @"http://{0}:{1}/dataprovider/services/";
        /// <summary>
        /// Five minutes, used as both the send and the receive timeout on either binding.
        /// </summary>
        private static readonly TimeSpan Timeout = new TimeSpan(0, 0, 5, 0);
        /// <summary>
        /// Created during static initialisation, so every log call in this class goes to LAP.log in
        /// the folder that ConfigurationHelper sets up.
        /// </summary>
        private static readonly Logger Logger = ConfigurationHelper.ConfigureNLog("LAP.log");

        /// <summary>
        /// These flags are shared by all callers for the life of the process. CreateBinding runs
        /// the probe only while SecureConnectionCheck is false, and only CheckSecureConnection
        /// writes SecureConnectionAvailable.
        /// </summary>
        private static bool SecureConnectionCheck = false;
        private static bool SecureConnectionAvailable = false;       

        /// <summary>
        /// Parsed from "3.30.0". A database version string that cannot be parsed as a Version makes
        /// CreateBinding and GetEndpointAddress throw from new Version.
        /// </summary>
        private static readonly Version MinSecureVersion = new Version(ConfigurationHelper.MinSecureVersion);

        /// <summary>
        /// Set by CreateBinding and read by GetEndpointAddress. While it is still null, new
        /// Version(DbVersion) throws ArgumentNullException.
        /// </summary>
        private static string DbVersion { get; set; }

        /// <summary>
        /// int.MaxValue lifts the WCF message size, buffer and XML reader quotas, so large messages
        /// are not rejected by the default limits.
        /// </summary>
        private const int MaxBufferSize = int.MaxValue;

        /// <summary>
        /// Example: dbVersion "3.29.5" is below 3.30.0 and goes straight to BasicHttpBinding.
        /// "3.30.0" or "3.31.2" probes the secure port and returns the custom HTTPS binding only if
        /// SecureConnectionAvailable is true afterwards; otherwise it falls back to plain HTTP.
        /// </summary>
        public static Binding CreateBinding(string dbVersion, string ipAddress)
        {
            DbVersion = dbVersion;

            if (new Version(dbVersion) >= MinSecureVersion)
            {
                Logger.Info("DB version supports secure binding. Checking secure connection...");
                if (!SecureConnectionCheck)
                    {
                        // The returned value is only logged. The branch below reads the flag that
                        // CheckSecureConnection set.
                        bool isSecure = CheckSecureConnection(ipAddress);
                        Logger.Info($"Secure connection check result: {isSecure}");
                    }

                if (SecureConnectionAvailable)
                    {
                        Logger.Info("Secure connection available. Using secure binding.");
                        return CreateSecureBinding();
                    }
            }

            // Reached for older database versions and whenever SecureConnectionAvailable is false
            // on the secure-capable path.
            Logger.Info("Creating BasicHttpBinding.");
            return CreateBasicHttpBinding();
        }

        /// <summary>
        /// A plain HTTP binding without transport security, using the shared timeouts and the
        /// lifted quotas.
        /// </summary>
        private static BasicHttpBinding CreateBasicHttpBinding()
        {
            return new BasicHttpBinding
            {
                ReceiveTimeout = Timeout,
                SendTimeout = Timeout,
                MaxReceivedMessageSize = MaxBufferSize,
                MaxBufferSize = MaxBufferSize,
                MaxBufferPoolSize = MaxBufferSize,
                ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas
                {
                    MaxArrayLength = MaxBufferSize,
                    MaxBytesPerRead = MaxBufferSize,
                    MaxStringContentLength = MaxBufferSize,
                    MaxDepth = MaxBufferSize
                }
            };
        }

        /// <summary>
        /// Binding element order matters in a CustomBinding: protocol elements such as the reliable
        /// session come first, then the message encoder, and the transport element last.
        /// </summary>
        public static Binding CreateSecureBinding()
        {
            var binding = new CustomBinding();
            var reliableSession = new ReliableSessionBindingElement();
            binding.Elements.Add(reliableSession);

            // SOAP 1.2 with WS-Addressing 1.0 supplies the addressing headers that the reliable
            // session element depends on. The reader quotas are lifted the same way as for the
            // plain binding.
            var textEncoding = new TextMessageEncodingBindingElement { MessageVersion = MessageVersion.Soap12WSAddressing10 };
            textEncoding.ReaderQuotas.MaxArrayLength = MaxBufferSize;
            textEncoding.ReaderQuotas.MaxBytesPerRead = MaxBufferSize;
            textEncoding.ReaderQuotas.MaxStringContentLength = MaxBufferSize;
            textEncoding.ReaderQuotas.MaxDepth = MaxBufferSize;
            binding.Elements.Add(textEncoding);

            // Only the server is authenticated; no client certificate is requested.
            var https = new HttpsTransportBindingElement
            {
                RequireClientCertificate = false,
                MaxReceivedMessageSize = MaxBufferSize,
                MaxBufferSize = MaxBufferSize,
                MaxBufferPoolSize = MaxBufferSize
            };
            binding.Elements.Add(https);

            binding.ReceiveTimeout = Timeout;
            binding.SendTimeout = Timeout;

            // Registers the certificate check process-wide for HTTPS calls that go through
            // ServicePointManager. This is in addition to its direct use in the probe.
            ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;

            return binding;
        }

        /// <summary>
        /// The checks run in order, and the first failure returns false. They reject a missing or
        /// non-X509Certificate2 certificate, a current time outside NotBefore to NotAfter, a
        /// missing certificate or name mismatch reported by the TLS layer, and a revoked
        /// certificate anywhere in the chain. Otherwise the result is whatever chain.Build
        /// returned.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            var cert = certificate as X509Certificate2;
            if (cert == null || DateTime.Now < cert.NotBefore || DateTime.Now > cert.NotAfter)
            {
                Logger.Info("Certificate is invalid or expired.");
            return false;
            }

            // Chain errors reported by the TLS layer are left out of this mask. The chain is
            // judged instead by the Build call below.
            if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNotAvailable | SslPolicyErrors.RemoteCertificateNameMismatch)) != 0)
            {
                Logger.Info("SSL Policy error");
                return false;
            }

            // Requests an online revocation lookup for every certificate in the chain, with no
            // verification flags relaxed, validated against the current time.
            chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
            chain.ChainPolicy.VerificationTime = DateTime.Now;

            bool isValidChain = chain.Build(cert);

            // A revoked status ends validation at once. An unknown or offline revocation status is
            // only logged as a warning and leaves the decision to isValidChain.
            foreach (var status in chain.ChainStatus)
            {
                if (status.Status == X509ChainStatusFlags.Revoked)
                {
                    Logger.Info("Certificate is revoked: " + status.StatusInformation);
                    return false;
                }
                else if (status.Status == X509ChainStatusFlags.RevocationStatusUnknown || status.Status == X509ChainStatusFlags.OfflineRevocation)
                {
                    Logger.Warn("Revocation check could not be completed: " + status.StatusInformation);
                }
            }

            Logger.Info($"Certificate validation result: {isValidChain}");
            return isValidChain;
        }

        /// <summary>
        /// The secure path is taken only when DbVersion is at least 3.30.0 and
        /// SecureConnectionAvailable is true, the same test CreateBinding applies. On the plain
        /// path, for example, IContractYieldService gives the HTTP base address for ipAddress and
        /// port 8006 followed by YieldService/.
        /// </summary>
        public static Uri GetEndpointAddress<TInterface>(string ipAddress)
        {
            if (new Version(DbVersion) >= MinSecureVersion && SecureConnectionAvailable)
            {
                return GetEndpointAddressSecure<TInterface>(ipAddress);
            }

            var serviceName = GetServiceName(typeof(TInterface));

            if (serviceName != null)
                return new Uri(string.Format(AddressFormat, ipAddress, Port) + serviceName);

            // Interfaces not mapped in GetServiceName have no endpoint.
            throw new ArgumentException(typeof(TInterface).ToString() + " was not found");
        }


        /// <summary>
        /// Builds the HTTPS address on port 8016 and creates a channel with the secure binding
        /// before returning the address. Errors while building the binding, address or channel are
        /// therefore raised here. Each is written to the console and rethrown.
        /// </summary>
        public static Uri GetEndpointAddressSecure<TInterface>(string ipAddress)
        {
            try
            {
                var serviceName = GetServiceName(typeof(TInterface));
                if (serviceName == null)
                {
                 throw new ArgumentException($"{typeof(TInterface)} was not found");
                }

                Binding secureBinding = CreateSecureBinding();
                Uri endpointAddress = new Uri(string.Format(AddressFormatSecure, ipAddress, SecurePort) + serviceName);
                var channelFactory = new ChannelFactory<IContractLoadAndPowerService>(secureBinding, new EndpointAddress(endpointAddress));
                channelFactory.CreateChannel();
                return endpointAddress;
            }
            catch (Exception ex)
            {
            Console.WriteLine("An error occurred: " + ex.Message);
            throw;
            }
        }

        /// <summary>
        /// Maps each of the five service contract interfaces to its path segment, which ends in a
        /// slash so it appends cleanly to the base address. Any other type yields null.
        /// </summary>
        private static string GetServiceName(Type interfaceType)
        {

            if (interfaceType == typeof(IContractLoadAndPowerService))
                return "LoadAndPowerService/";
            if (interfaceType == typeof(IContractPowerCurveService))
                return "PowerCurveService/";
            if (interfaceType == typeof(IContractYieldService))
                return "YieldService/";
            if (interfaceType == typeof(IContractCommonService))
                return "CommonService/";  
            if (interfaceType == typeof(IContractSecurityService))
                return "SecurityService/";
            return null;
        }

        /// <summary>
        /// Reports whether a TLS session to the secure port can be set up. It sets
        /// SecureConnectionAvailable to true on a successful handshake and to false on a failed
        /// one. Any other exception, including socket errors, is logged and returns false.
        /// </summary>
        private static bool CheckSecureConnection(string ipAddress)
        {
            try
            {

                // 3000 ms, used both as the connect wait and as the socket send and receive
                // timeouts that bound the handshake.
                int secureConnectionTimeout = ConfigurationHelper.SecureConnectionTimeout;

                // Builds the HTTPS base address only so that Uri can split out the host and the
                // port 8016.
                var uri = new Uri(string.Format(AddressFormatSecure, ipAddress, SecurePort));
                string host = uri.Host;
                int port = uri.Port;

                using (var tcpClient = new TcpClient())
                {
                    tcpClient.ReceiveTimeout = secureConnectionTimeout;
                    tcpClient.SendTimeout = secureConnectionTimeout;
                    // The asynchronous connect is started and its wait handle is waited on for at
                    // most the timeout. Connected is also checked because the handle can signal
                    // after a failed attempt.
                    var result = tcpClient.BeginConnect(host, port, null, null);
                    bool success = result.AsyncWaitHandle.WaitOne(secureConnectionTimeout);

                    if (!success || !tcpClient.Connected)
                    {
                        Logger.Info("Connection to secure endpoint failed.");
                        tcpClient.Close();
                        return false;
                   }

                    // The SslStream owns the network stream, since leaveInnerStreamOpen is false.
                    // It uses ValidateServerCertificate, so the probe applies the same certificate
                    // rules as the secure binding.
                    using (var sslStream = new SslStream(tcpClient.GetStream(), false,
                            new RemoteCertificateValidationCallback(ValidateServerCertificate)))
                   {
                        try
                        {

                            // host is the name the server certificate must match. A rejected
                            // certificate or a failed negotiation surfaces as
                            // AuthenticationException.
                            sslStream.AuthenticateAsClient(host);
                            SecureConnectionAvailable = true;
                            return true;
                        }
                        catch (AuthenticationException)
                        {
                            Logger.Info("SSL/TLS handshake failed.");
                            SecureConnectionAvailable = false;
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            Logger.Error("An error occurred while checking secure connection." );
            return false;
            }
        }
    }
}
