/*
 * Wraps the user-management web service client so that calls run behind a modal progress window,
 * and picks the transport when the wrapper is created. Create compares the session's database
 * version with the MinSecureVersion app setting. If the version is high enough, it probes port
 * 8017 with a raw TCP connection and TLS handshake; if the handshake succeeds, CreateSecure builds
 * an HTTPS client, otherwise CreateBasic builds a net.tcp client on port 8007. Both factories ask
 * the server for its version and switch to a compressed endpoint at version 3 or higher. The
 * service wrappers go through InvokeWebMethod, which joins a batch window opened by
 * InvokeBatchOperation when one is already open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using UserManagement.Business;
using UserManagement.Forms;
using UserManagement.Localization;
using UserManagement.UserManagementServiceReference;
using NortaRex.SessionReader;
using NortaRex.SessionReader.Interfaces;
using Priredor.TORBEVIK.Contracts.Configuration;
using System.Configuration;
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace UserManagement.Classes
{
    /// <summary>
    /// Implements the same service contract as the generated client, so callers can use it in place
    /// of the client; most members forward to Service.
    /// </summary>
    public class WebserviceInvoker : IUserManagementWS
    {
        /// <summary>
        /// Non-null while a progress dialog is open; InvokeWebMethod treats its presence as a
        /// running batch. CloseProgressWindow resets it to null.
        /// </summary>
        private ProgressWindow progressWindow;

        /// <summary>
        /// Static, but reassigned by every constructor call; used to look up progress and error
        /// texts by key.
        /// </summary>
        private static ILocalizations _localizations;
        public IUserManagementWS Service;

        private static readonly Logger Logger = ConfigurationHelper.ConfigureNLog("UM.log");

        /// <summary>
        /// Create runs the TLS probe only while this is false.
        /// </summary>
        private static bool SecureConnectionCheck = false;
        /// <summary>
        /// Set only by CheckSecureConnection after a handshake attempt; Create reads it to choose
        /// the secure factory.
        /// </summary>
        private static bool SecureConnectionAvailable = false;

        /// <summary>
        /// Server version as last read by CreateBasic: 0 until then, and 1 if GetVersion throws.
        /// </summary>
        public static int SOAPServerVersion = 0;
        public static int SOAPClientVersion = 3;

        /// <summary>
        /// Private, so instances come only from the factory methods; a null client is rejected.
        /// </summary>
        private WebserviceInvoker(IUserManagementWS service)
        {
            if (service == null)
            {
                throw new ArgumentNullException();
            }
            _localizations = new Localizations();
            Service = service;
        }

        /// <summary>
        /// Read from the MinSecureVersion app setting on each access; new Version throws if the key
        /// is missing or is not in dotted form such as 2.5.0.
        /// </summary>
        private static Version MinSecureVersion
        {
            get
            {
                return new Version(System.Configuration.ConfigurationManager.AppSettings["MinSecureVersion"]);
            }
        }

        /// <summary>
        /// Example: with DbVersion 4.2 and MinSecureVersion 4.0 the secure path is tried; with
        /// DbVersion 3.9 it goes straight to CreateBasic. Without a successful handshake it falls
        /// back to CreateBasic.
        /// </summary>
        public static WebserviceInvoker Create()
        {
            // StartupArgs.DbVersion is filled by WebServiceSettings.ReadSession, so the session
            // must be read before Create is called.
            var dbVersion = new Version(Priredor.TORBEVIK.Modules.Common.Entities.StartupArgs.DbVersion);

            if (dbVersion >= MinSecureVersion)
            {
                Logger.Info("DB version supports secure binding. Checking secure connection...");

                if (!SecureConnectionCheck)
                {
                    var isSecure = CheckSecureConnection();
                    Logger.Info($"Secure connection check result: {isSecure}");
                }
                // Checked outside the probe branch, so a result from an earlier probe is also
                // honored.
                if (SecureConnectionAvailable)
                {
                    Logger.Info("Secure connection available. Using secure binding.");
                    return CreateSecure();
                }
            }
            Logger.Info("Creating BasicHttpBinding.");
            return CreateBasic();
        }

        public static WebserviceInvoker CreateBasic()
        {
            IUserManagementWS service;
            var endPoint = new System.ServiceModel.EndpointAddress("net.tcp://" + WebServiceSettings.Host + ":8007/UserManagementWS");
            // This first client uses the uncompressed endpoint and the MyNetTcp configuration only
            // to ask for the server version.
            service = new UserManagementWSClient("MyNetTcp", endPoint);

            try
            {
                SOAPServerVersion = service.GetVersion();
            }
            catch (Exception)
            {
                // Any failure of GetVersion is treated as a version-1 server, which keeps the
                // uncompressed endpoint.
                SOAPServerVersion = 1;
            }

            // Servers at version 3 or above expose the compact endpoint, so the client is replaced
            // by one using the CompressedNetTcp configuration.
            if (SOAPServerVersion >= 3)
            {
                var compactEndPoint = new System.ServiceModel.EndpointAddress("net.tcp://" + WebServiceSettings.Host + ":8007/CompactUserManagementWS");
                service = new UserManagementWSClient("CompressedNetTcp", compactEndPoint);
            }

            // Hooks the certificate check into the process-wide ServicePointManager callback.
            System.Net.ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;

            return new WebserviceInvoker(service);
        }

        public static WebserviceInvoker CreateSecure()
        {
            // Registered before the first HTTPS call below, including the version probe.
            System.Net.ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;

            // Port 8017 is the same endpoint that CheckSecureConnection probes.
            var endPoint = new EndpointAddress(new Uri("https://" + WebServiceSettings.Host + ":8017/UserManagementWS"), new System.ServiceModel.Channels.AddressHeader[0]);
            var service = new UserManagementWSClient("HttpsWithSession", endPoint);

            //Test the secure connection
            int tempSoapServerVersion;
            try
            {
                // GetVersion runs on a pool task so the wait can give up after 5 seconds; a
                // timed-out task is left running.
                var task = Task.Run(() => service.GetVersion());

                if (task.Wait(TimeSpan.FromSeconds(5)))
                {
                    tempSoapServerVersion = task.Result;
                }
                else
                {
                    // Thrown so that a timeout and any call failure share one fallback path.
                    throw new Exception("GetVersion() timed out, creating unsecure connection");
                }
            }
            catch (Exception)
            {
                // Logged for both timeouts and other failures; a basic client is then built
                // instead.
                Logger.Info("GetVersion() timed out, creating unsecure connection.");
                return CreateBasic();
            }

            // The same version-3 threshold as in CreateBasic selects the compressed HTTPS
            // endpoint.
            if (tempSoapServerVersion >= 3)
            {
                var compactEndPoint = new System.ServiceModel.EndpointAddress("https://" + WebServiceSettings.Host + ":8017/CompactUserManagementWS");
                service = new UserManagementWSClient("CompressedHttps", compactEndPoint);
            }

            return new WebserviceInvoker(service);
        }

        /// <summary>
        /// Serves as the SslStream callback in CheckSecureConnection and as the ServicePointManager
        /// callback. It first rejects a certificate outside its validity window. It then rejects
        /// only missing-certificate or name-mismatch policy errors, leaving chain errors to the
        /// rebuild below. The result is whether the chain builds with online revocation checking,
        /// and an explicit Revoked status rejects the certificate even then.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Certificate validation logic

            var x509Certificate = certificate as X509Certificate2;

            // Check certificate validity period
            if (x509Certificate == null || System.DateTime.Now < x509Certificate.NotBefore || System.DateTime.Now > x509Certificate.NotAfter)
            {
                Logger.Info("Certificate is invalid or expired.");
                return false;
            }

            // Check for SSL/TLS handshake errors
            if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None &&
            (sslPolicyErrors & (System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable | System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch)) != 0)
            {
                Logger.Info("SSL Policy error");
                return false;
            }

            // Check certificate revocation
            chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
            // Revocation is checked for every certificate in the chain, not only the end
            // certificate.
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
            // Validates against the current local time.
            chain.ChainPolicy.VerificationTime = DateTime.Now;

            // Build refills ChainStatus, which the loop below inspects.
            var isChainValid = chain.Build(x509Certificate);

            foreach (var chainStatus in chain.ChainStatus)
            {
                if (chainStatus.Status == X509ChainStatusFlags.Revoked)
                {
                    Logger.Info("Certificate is revoked: " + chainStatus.StatusInformation);
                    return false;
                }
                else if (chainStatus.Status == X509ChainStatusFlags.RevocationStatusUnknown || chainStatus.Status == X509ChainStatusFlags.OfflineRevocation)
                {
                    // Unknown or offline revocation only logs a warning; whether the certificate
                    // passes then depends on isChainValid.
                    Logger.Warn("Revocation check could not be completed: " + chainStatus.StatusInformation);
                }
            }

            // All checks passed
            Logger.Info($"Certificate validation result: {isChainValid}");
            return isChainValid;
        }

        /// <summary>
        /// Returns true only when it created a new window; false means one is already open, which
        /// callers take as a batch in progress. The owner is whichever application window is
        /// active, or none if no window is active.
        /// </summary>
        private Boolean TryCreateProgressWindow(int callsCount = 0)
        {
            if (progressWindow == null)
            {
                progressWindow = new ProgressWindow(callsCount);
                progressWindow.Owner = Application.Current.Windows.Cast<Window>().SingleOrDefault(w => w.IsActive == true);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Opens one progress window sized for webServiceCallsCount and runs the operation under
        /// it, so wrapped calls inside see an open window and only advance its bar. The operation
        /// is queued to a pool thread but marshalled straight back to the window's dispatcher at
        /// Send priority. It therefore executes on the UI thread inside ShowDialog's nested message
        /// loop, and the finally closes the dialog. If a window is already open, the operation runs
        /// inline.
        /// </summary>
        public void InvokeBatchOperation(Action operation, int webServiceCallsCount)
        {
            bool createWindow = TryCreateProgressWindow(webServiceCallsCount);

            if (createWindow)
            {
                ThreadPool.QueueUserWorkItem(o =>
                {
                    progressWindow.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            operation();
                        }
                        finally
                        {
                            CloseProgressWindow();
                        }
                    }, System.Windows.Threading.DispatcherPriority.Send);
                });

                // Blocks here until CloseProgressWindow closes the dialog.
                progressWindow.ShowDialog();
            }
            else
            {
                operation();
            }
        }

        /// <summary>
        /// Returns default(T) when the call throws: errors on the worker thread are logged and
        /// swallowed, and other errors are written to the console.
        /// </summary>
        public T InvokeWebMethod<T>(String description, Func<T> webMethod, Boolean separateThread = true)
        {
            T res = default(T);
            try
            {
                // No new window means a batch is running; Description is set on whichever window
                // is open.
                Boolean batchRunning = !TryCreateProgressWindow();
                progressWindow.Description = description;

                if (batchRunning)
                {
                    // Inside a batch the call runs through
                    // CommonUtils.MakeOperationWithSuspendingUI, and the batch bar then moves one
                    // step.
                    res = CommonUtils.MakeOperationWithSuspendingUI<T>(webMethod);
                    MoveBatchProgress();
                }
                else
                {
                    // Outside a batch, the call runs on a pool thread while ShowDialog blocks the
                    // UI thread. The worker writes res before the close is dispatched, so res is
                    // set when ShowDialog returns.
                    ThreadPool.QueueUserWorkItem(o =>
                    {
                        try
                        {
                            res = webMethod();
                        }
                        catch (Exception ex)
                        {
                            // The error is logged with a localized prefix, and res keeps its
                            // default.
                            Logger.Error(_localizations.GetLocalization("InvokeWebMethodError_Message") + " ", ex);
                        }
                        finally
                        {
                            progressWindow.Dispatcher.Invoke(() =>
                                                                 {
                                                                     CloseProgressWindow();
                                                                 }, System.Windows.Threading.DispatcherPriority.Send);
                        }
                    });

                    progressWindow.ShowDialog();
                }

                return res;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return res;
            }
        }

        /// <summary>
        /// Requires an open window, as during InvokeBatchOperation.
        /// </summary>
        public void MoveBatchProgress()
        {
            progressWindow.MoveProgress(1);
        }

        private void CloseProgressWindow()
        {
            // Closes through the window's dispatcher so this works from any thread.
            progressWindow.Dispatcher.Invoke(new Action(() => progressWindow.CloseDialog()), System.Windows.Threading.DispatcherPriority.Send);
            // Clearing the field lets the next call create a new window.
            progressWindow = null;
        }

        #region Service invoke wrappers

        /// <summary>
        /// Each wrapper pairs a localized progress text key with the matching service call.
        /// </summary>
        public LoginResult Login(string userName, String password, String dongleCode)
        {
            return InvokeWebMethod(_localizations.GetLocalization("LoggingIn_Message"), () => Service.Login(userName, password, dongleCode));
        }

        public LoginResult LoginManageSelf(string userName, String password, String dongleCode)
        {
            return InvokeWebMethod(_localizations.GetLocalization("LoggingIn_Message"), () => Service.LoginManageSelf(userName, password, dongleCode));
        }

        public int GetVersion()
        {
            return InvokeWebMethod(_localizations.GetLocalization("CheckingVersion_Message"), () => Service.GetVersion());
        }

        public Dictionary<Int32, TORBEVIKUser> GetAllTorbevikUsers(Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("LoadingAllUsers_Message"), () => Service.GetAllTorbevikUsers(sessionToken));
        }

        /// <summary>
        /// These fields hold the arguments for _UpdateTorbevikUserInformation, which takes none;
        /// each UpdateTorbevikUserInformation call overwrites them.
        /// </summary>
        private Guid _sessionToken;
        private TORBEVIKUser _originalUser;
        private TORBEVIKUser _modifiedUser;
        public UpdateUserResult UpdateTorbevikUserInformation(TORBEVIKUser originalUser, TORBEVIKUser modifiedUser, Guid sessionToken)
        {
            _sessionToken = sessionToken;
            _originalUser = originalUser;
            _modifiedUser = modifiedUser;
            Func<UpdateUserResult> updateCall = _UpdateTorbevikUserInformation;
            UpdateUserResult result;
            try
            {
                // InvokeWebMethod returns null when the call fails; that null is turned into an
                // exception so both failure paths yield ResultCode UpdateFailed.
                result = InvokeWebMethod(_localizations.GetLocalization("UpdatingUserInformation_Message"), updateCall) ?? throw new CommunicationException();
            }
            catch
            {
                result = new UpdateUserResult();
                result.ResultCode = UpdateUserResult.UpdateUserResults.UpdateFailed;
            }
            return result;
        }

        private UpdateUserResult _UpdateTorbevikUserInformation()
        {
            return Service.UpdateTorbevikUserInformation(_originalUser, _modifiedUser, _sessionToken);
        }

        public UpdateUserResult UpdateTorbevikUserRoles(TORBEVIKUser originalUser, TORBEVIKUser modifiedUser, Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("UpdatingUserRoles_Message"), () => Service.UpdateTorbevikUserRoles(originalUser, modifiedUser, sessionToken));
        }

        public SetPasswordResult SetUserPassword(TORBEVIKUser torbevikUser, String newPassword)
        {
            return InvokeWebMethod(_localizations.GetLocalization("SettingUserPassword_Message"), () => Service.SetUserPassword(torbevikUser, newPassword));
        }

        public SetPasswordResult SetTorbevikUserPassword(TORBEVIKUser torbevikUser, String newPassword)
        {
            return InvokeWebMethod(_localizations.GetLocalization("SettingTORBEVIKPassword_Message"), () => Service.SetTorbevikUserPassword(torbevikUser, newPassword));
        }

        public SetPasswordResult ChangeUserPassword(TORBEVIKUser torbevikUser, String oldPassword, String newPassword)
        {
            return InvokeWebMethod(_localizations.GetLocalization("ChangingUserPassword_Message"), () => Service.ChangeUserPassword(torbevikUser, oldPassword, newPassword));
        }

        public CreateUserResult CreateUser(TORBEVIKUser newUser, string password, Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("CreatingNewUser_Message"), () => Service.CreateUser(newUser, password, sessionToken));
        }

        public Dictionary<Int32, TORBEVIKRole> GetAllTorbevikRoles(Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("LoadingAllRoles_Message"), () => Service.GetAllTorbevikRoles(sessionToken));
        }

        public UpdateRoleResult UpdateTorbevikRoleInformation(TORBEVIKRole originalRole, TORBEVIKRole modifiedRole, Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("UpdatingRoleInfo_Message"), () => Service.UpdateTorbevikRoleInformation(originalRole, modifiedRole, sessionToken));
        }

        public UpdateRoleResult UpdateTorbevikRoleFeatures(TORBEVIKRole originalRole, TORBEVIKRole modifiedRole, Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("UpdatingRoleFeature_Message"), () => Service.UpdateTorbevikRoleFeatures(originalRole, modifiedRole, sessionToken));
        }

        public CreateRoleResult CreateRole(TORBEVIKRole newRole, Int32 roleIdToCopy, Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("CreatingNewRole_Message"), () => Service.CreateRole(newRole, roleIdToCopy, sessionToken));
        }

        public Boolean DeleteRole(TORBEVIKRole deleteRole1, Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("DeletingRole_Message"), () => Service.DeleteRole(deleteRole1, sessionToken));
        }

        public Dictionary<Int32, TORBEVIKFeature> GetAllTorbevikFeatures(Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("LoadingAllFeatures_Message"), () => Service.GetAllTorbevikFeatures(sessionToken));
        }

        /// <summary>
        /// Called directly, with no progress window; any failure reports false.
        /// </summary>
        public Boolean KeepAlive()
        {
            try
            {
                return Service.KeepAlive();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a TCP connection to the HTTPS host on port 8017 and performs a TLS handshake
        /// checked by ValidateServerCertificate. SecureConnectionTimeout, in milliseconds, bounds
        /// the connect wait and the socket send and receive timeouts. A completed handshake sets
        /// SecureConnectionAvailable to true and a rejected one sets it false. A connect failure or
        /// any other exception returns false without changing it, and a missing or non-numeric
        /// timeout setting lands in the outer catch.
        /// </summary>
        private static Boolean CheckSecureConnection()
        {
            try
            {
                // Timeout in milliseconds
                int timeout = int.Parse(System.Configuration.ConfigurationManager.AppSettings["SecureConnectionTimeout"]);

                // Parse the endpoint URL
                var endpointUri = new Uri("https://" + WebServiceSettings.Host + ":8017/UserManagementWS");
                // Host and port are read back from the same URL that the secure client uses.
                var hostname = endpointUri.Host;
                var port = endpointUri.Port;

                // Create a TCP client with the specified timeout
                using (var tcpClient = new TcpClient())
                {
                    tcpClient.ReceiveTimeout = timeout;
                    tcpClient.SendTimeout = timeout;
                    // Begin connecting asynchronously with a timeout
                    var asyncResult = tcpClient.BeginConnect(hostname, port, null, null);
                    // WaitOne returns false if the connect has not finished within the timeout;
                    // Connected is checked as well, because a completed but failed connect also
                    // signals the handle.
                    bool success = asyncResult.AsyncWaitHandle.WaitOne(timeout);

                    // Check if the connection was successful
                    if (!success || !tcpClient.Connected)
                    {
                        Logger.Info("Connection to secure endpoint failed.");
                        tcpClient.Close();
                        return false;
                    }

                    // Now that we're connected, create a SslStream over the TCP connection
                    using (var sslStream = new SslStream(tcpClient.GetStream(), false, ValidateServerCertificate))
                    {
                        try
                        {
                            // This performs the TLS/SSL handshake
                            sslStream.AuthenticateAsClient(hostname);

                            // If the SSL handshake is successful, SecureConnection is set to true
                            SecureConnectionAvailable = true;
                            return true;
                        }
                        catch (AuthenticationException)
                        {
                            Logger.Info("SSL/TLS handshake failed.");

                            // If the SSL handshake fails, SecureConnection remains false
                            SecureConnectionAvailable = false;
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                Logger.Error("An error occurred while checking secure connection.");
                return false;
            }
        }

        #region Not Implemented

        /// <summary>
        /// Members in this region throw NotSupportedException, except GetTorbevikUserByInit, which
        /// forwards to the service.
        /// </summary>
        public void Logout(Guid sessionToken)
        {
            throw new NotSupportedException();
        }

        public TORBEVIKUser GetTorbevikUser(int userId, Guid sessionToken)
        {
            throw new NotSupportedException();
        }

        public TORBEVIKUser GetTorbevikUserByInit(string userInit, Guid sessionToken)
        {
            return InvokeWebMethod(_localizations.GetLocalization("LoadingUserInformation_Message"), () => Service.GetTorbevikUserByInit(userInit, sessionToken));
        }

        public Dictionary<int, TORBEVIKUser> GetTorbevikUsersByRole(int roleId, Guid sessionToken)
        {
            throw new NotSupportedException();
        }
        
        public TORBEVIKRole GetTorbevikRole(int roleId, Guid sessionToken)
        {
            throw new NotSupportedException();
        }

        public TORBEVIKFeature GetTorbevikFeature(int featId, Guid sessionToken)
        {
            throw new NotSupportedException();
        }


        public Dictionary<Int32, TORBEVIKUser> GetUnmigratedTorbevikUsers(Guid sessionToken)
        {
            throw new NotSupportedException();
        }
        #endregion
        #endregion
    }
}
