/*
 * Holds the session GUID and the process ID as process-wide static strings, both empty until they
 * are set.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.SessionLock.Classes
{
    public class SessionLockSettings
    {
        private static string sessionGuid = String.Empty;
        private static string processId = string.Empty;

        public static string SessionGuid
        {
            get { return sessionGuid; }
            set { sessionGuid = value; }
        }

        public static string ProcessId
        {
            get { return processId; }
            set { processId = value; }
        }
    }
}
