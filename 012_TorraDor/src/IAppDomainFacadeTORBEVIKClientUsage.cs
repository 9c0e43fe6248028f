/*
 * Usage-tracking facade contract. Init takes a connection string, a seconds value and a log level
 * before the add, discontinue and count calls. It matches IVOBClientUsage without Start and Stop.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public interface IAppDomainFacadeTORBEVIKClientUsage
    {
        void Init(string connectionString, int seconds, int logLevel);
        bool AddUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle);
        bool DiscontinueUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle);
        int GetUsageCount();
        void DisableSyncProcess();
        void ForceSyncProcess();
        string GetLastError();
    }
}
