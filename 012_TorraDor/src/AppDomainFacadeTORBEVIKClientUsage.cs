/*
 * Wraps a client usage manager that lives in its own application domain. Init must run first: it
 * creates the manager from the connection string, the interval in seconds and the log level, and
 * switches its sync process on. Until Init runs, ClientUsageManager is null and every other method
 * fails with a null reference. After that, each method passes its arguments to the manager and
 * returns the manager's result unchanged.
 */
using System;
using System.Runtime.InteropServices;
using LicenseManager.TORBEVIKClientUsage;
using LicenseManager.TORBEVIKClientUsageManager;
using log4net;
using log4net.Config;

namespace TorraDor
{


    [ComVisible(false)]
    public class AppDomainFacadeTORBEVIKClientUsage : MarshalByRefObject, IAppDomainFacadeTORBEVIKClientUsage
    {
        internal AppDomain AppDomain { get; set; }
        private IClientUsageManager ClientUsageManager;

        public void Init(string connectionString,int seconds, int logLevel)
        {
            // Calling Init again replaces the manager with a new one and enables sync on the new
            // one; the earlier manager is not disabled here.
            ClientUsageManager = VOClientUsageConnector.Connect(connectionString, seconds, logLevel);
            ClientUsageManager.EnableSyncProcess();
        }

        public bool AddUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle)
        {
            return ClientUsageManager.AddUsage(externalUser, userType, usageType, deviceType, usageTitle);
        }

        public bool DiscontinueUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle)
        {
            return ClientUsageManager.DiscontinueUsage(externalUser, userType, usageType, deviceType, usageTitle);
        }

        public int GetUsageCount()
        {
            return ClientUsageManager.GetUsageCount();
        }

        public void DisableSyncProcess()
        {
            ClientUsageManager.DisableSyncProcess();
        }
        public void ForceSyncProcess()
        {
            ClientUsageManager.ForceSyncProcess();
        }

        public string GetLastError()
        {
            return ClientUsageManager.GetLastError();
        }
    }
}
