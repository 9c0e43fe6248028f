/*
 * COM-visible usage-tracking contract. Start and Stop wrap the same Init, add, discontinue, count,
 * sync and error calls that the TORBEVIK usage facade exposes, in a different member order.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(true), Guid("77FF876D-5723-4C23-AEB9-825758A74C25")]
    public interface IVOBClientUsage
    {
        void Start();
        void Stop();
        void Init(string connectionString, int seconds, int logLevel);
        bool AddUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle);
        int GetUsageCount();
        bool DiscontinueUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle);
        void DisableSyncProcess();
        void ForceSyncProcess();
        string GetLastError();
    }
}
