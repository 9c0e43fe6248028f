/*
 * A COM-visible license manager that runs the real licensing client in a separate application
 * domain. Start asks the manager for a new domain and facade, and Stop unloads it. Every licensing
 * method first checks that Start has run and then forwards its arguments to the facade in the
 * other domain. GetLocalizations wraps the returned dictionary in a Localizations object before
 * handing it out.
 */
using System;
using System.Runtime.InteropServices;

namespace TorraDor
{
    [Guid("5C7BD137-59CE-4601-8A52-D1EDDA2BEDBC")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]


    public class LicenseManager : ILicenseManager
    {
        private readonly IAppDomainManager appDomainManager;
        private IAppDomainFacade appDomainFacade;
        private bool isStarted;

        public LicenseManager()
        {
            appDomainManager = new AppDomainManager();
        }

        public LicenseManager(IAppDomainManager appDomainManager)
        {
            this.appDomainManager = appDomainManager;
        }

        public void Start()
        {
            // Repeated Start calls return early, so all calls share one domain until Stop runs.
            if (isStarted)
                return;
            // The flag is set before the domain is created. If the manager throws, isStarted is
            // already true and appDomainFacade is still null.
            isStarted = true;
            appDomainFacade = appDomainManager.Start();
        }

        public void Stop()
        {
            if (!isStarted)
                return;
            // Unloads the domain. Clearing the field and the flag afterwards lets a later Start
            // build a fresh domain.
            appDomainManager.Stop(appDomainFacade);
            appDomainFacade = null;

            isStarted = false;
        }

        public bool Login(int productId, int featureId)
        {
            AssertStarted();
            return appDomainFacade.Login(productId, featureId);
        }

        public bool EnsureLicenseForProduct(int productId)
        {
            AssertStarted();
            return appDomainFacade.EnsureLicenseForProduct(productId);
        }

        public string ReadAsStringFromReadOnlyMemory(int productId, int featureId, int offset, int size)
        {
            AssertStarted();
            return appDomainFacade.ReadAsStringFromReadOnlyMemory(productId, featureId, offset, size);
        }

        public ILocalizations GetLocalizations()
        {
            AssertStarted();
            // The facade's dictionary is wrapped in a Localizations object that offers lookup by
            // key and a key list.
            return new Localizations(appDomainFacade.GetLocalizations());
        }

        public void SetLocalization(string key, string value)
        {
            AssertStarted();
            appDomainFacade.SetLocalization(key, value);
        }

        public string Decrypt(string encryptedText)
        {
            AssertStarted();
            return appDomainFacade.Decrypt(encryptedText);
        }

        public bool SyncFiles(string sourcePath, string destinationPath, string filePattern)
        {
            AssertStarted();
            return appDomainFacade.SyncFiles(sourcePath, destinationPath, filePattern);
        }

        private void AssertStarted()
        {
            // Every forwarding method calls this first. Using the manager before Start or after
            // Stop therefore throws this exception instead of failing on a null facade.
            if (!isStarted) throw new Exception("License manager is not started");
        }
    }
}
