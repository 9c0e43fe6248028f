/*
 * Runs licensing calls inside a separate application domain and keeps a WPF Application alive
 * there on its own thread. A manager creates the object in the new domain, sets AppDomain, then
 * calls Start, which returns only once the Application has started. The licensing methods between
 * Start and Stop hand their arguments to licenseManager and return its answer. Stop must finish
 * before the domain is unloaded, because it ends the Application on its own thread and waits for
 * that thread to exit.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Windows;
using LicenseManager.Client;

namespace TorraDor
{
    [ComVisible(false)]
    public class AppDomainFacade : MarshalByRefObject, IAppDomainFacade
    {
        private readonly global::LicenseManager.Client.ILicenseManager licenseManager;

        /// <summary>
        /// Uses the shared client returned by Instance(); the other constructor lets a caller
        /// supply any ILicenseManager instead.
        /// </summary>
        public AppDomainFacade()
        {
            this.licenseManager = global::LicenseManager.Client.LicenseManager.Instance();
        }

        ~AppDomainFacade()
        {
            global::LicenseManager.Client.LicenseManager.Instance();
        }

        public AppDomainFacade(global::LicenseManager.Client.ILicenseManager licenseManager)
        {
            this.licenseManager = licenseManager;
        }

        /// <summary>
        /// Set by the manager right after creation so that the manager's Stop can find which domain
        /// to unload.
        /// </summary>
        internal AppDomain AppDomain { get; set; }
        private Thread uiThread;

        public void Start()
        {
            // Start waits on this until Startup fires on the new thread, so Application.Current
            // exists in this domain by the time Start returns.
            var startEvent = new ManualResetEvent(false);
            uiThread = new Thread(() =>
            {
                // OnExplicitShutdown keeps Run going even with no windows open; only the Shutdown
                // queued by Stop ends it. WPF allows one Application per AppDomain, so Start can
                // succeed only once in a domain.
                var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
                app.Startup += (sender, args) =>
                {
                    startEvent.Set();
                };
                app.Run();
            });
            // WPF requires an STA thread, and the apartment must be set before the thread starts.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            startEvent.WaitOne();
        }

        public void Stop()
        {
            var stopEvent = new ManualResetEvent(false);
            // Shutdown has to run on the Application's own dispatcher thread, so it is queued
            // there; the Exit handler then releases the waiting caller.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                var app = Application.Current;
                app.Exit += (sender, args) =>
                {
                    stopEvent.Set();
                };
                app.Shutdown();
            }));
            // Waiting for Exit and then joining ensures Run has returned before the caller goes on
            // to unload the domain.
            stopEvent.WaitOne();
            uiThread.Join();
        }

        public bool Login(int productId, int featureId)
        {
            var loginResult = licenseManager.Login(productId, featureId);
            // Only LoginStatus.Authenticated gives true; every other status maps to false.
            if (loginResult == LoginStatus.Authenticated)
            {
                return true;
            }
            return false;
        }

        public bool EnsureLicenseForProduct(int productId)
        {
            var result = licenseManager.EnsureLicenseForProduct(productId);
            return result;
        }

        public string ReadAsStringFromReadOnlyMemory(int productId, int featureId, int offset, int size)
        {
            var result = licenseManager.ReadAsStringFromReadOnlyMemory(productId, featureId, offset, size);
            return result;
        }

        public string BankLicense(long licenseId)
        {
            return "";
        }

        public void ActivateBankedLicense(string activationCode)
        {
        }

        public void SendVerificationEmail(string email)
        {
        }

        public bool VerifyEmailVerificationCode(string email, string verificationCode)
        {
            return false;
        }

        public System.Collections.Generic.IDictionary<string, string> GetLocalizations()
        {
            return licenseManager.GetLocalizations();
        }

        public void SetLocalization(string key, string value)
        {
            licenseManager.SetLocalization(key, value);
        }

        public override object InitializeLifetimeService()
        {
            // A lease can be changed only while it is in the Initial state. An InitialLeaseTime of
            // zero makes the lease infinite, so the proxy held by the other domain is not
            // disconnected after the default idle timeout.
            var result = (ILease)base.InitializeLifetimeService();
            if (result != null && result.CurrentState == LeaseState.Initial)
            {
                result.InitialLeaseTime = TimeSpan.FromMinutes(0);
            }
            return result;
        }

        public string Decrypt(string encryptedText)
        {
            return licenseManager.Decrypt(encryptedText);
        }

        public bool SyncFiles(string sourcePath, string destinationPath, string filePattern)
        {
            return licenseManager.SyncFiles(sourcePath, destinationPath, filePattern);
        }
    }
}
