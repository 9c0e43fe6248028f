/*
 * Builds a ClientUsageManager from a whole number of seconds, converting it to the TimeSpan used
 * as the store interval.
 */
using LicenseManager.TORBEVIKClientUsageManager;
using System;

namespace LicenseManager.TORBEVIKClientUsage
{
    public class VOClientUsageConnector
    {
        public static ClientUsageManager Connect(string connectionString, int seconds, int logLevel)
        {
            return new ClientUsageManager(connectionString, TimeSpan.FromSeconds(seconds), logLevel);
        }
    }
}
