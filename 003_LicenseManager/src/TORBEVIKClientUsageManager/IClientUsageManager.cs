/*
 * Declares what a caller can do with the usage collector: configure it, add or end usages, count
 * them, start or stop the timed sync, force one store, and read the last error.
 */
using System;

namespace LicenseManager.TORBEVIKClientUsageManager
{
    public interface IClientUsageManager
    {
        void Init(string connectionString, TimeSpan secondsBetweenDBUpdate, int logLevel);
        void Clear();
        bool AddUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle);
        bool DiscontinueUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle);
        int GetUsageCount();
        void EnableSyncProcess();
        void DisableSyncProcess();
        void ForceSyncProcess();
        string GetLastError();
    }
}
