/*
 * Looks up values in semicolon-separated key=value connection strings by key name. The static key
 * properties supply the names SessionReader asks for. ReadConnectionStringValue splits the string
 * into pairs, dropping empty ones, and GetValueFromString then picks the first match.
 */
using System;
using System.Linq;

namespace NortaRex.SessionReader.Helpers
{
    class ConnectionStringHelper
    {
        public static string DataBaseAddress { get { return "Data Source"; } }
        public static string DataBaseName { get { return "Catalog"; } }
        public static string DataBaseUser { get { return "User ID"; } }
        public static string DataBasePassword { get { return "Password"; } }

        public static string FtpPort { get { return "Port"; } }
        public static string FtpAddress { get { return "Address"; } }
        public static string FtpUserId { get { return "User ID"; } }
        public static string FtpPassword { get { return "Password"; } }
        public static string FtpVirtualDir { get { return "Virtual Dir"; } }

        public static string ReadConnectionStringValue(string connectionString, string key)
        {
            return GetValueFromString(connectionString.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries), key);
        }

        /// <summary>
        /// A pair matches when its text before the first '=' contains the key anywhere, ignoring
        /// case. The value is everything after the first '=', so an '=' inside a value is kept.
        /// Example: for "Data Source=srv;Initial Catalog=db" with key Catalog, "Initial Catalog"
        /// matches and db is returned; if nothing matches, the result is null.
        /// </summary>
        private static string GetValueFromString(string[] pairs, string key)
        {
            return pairs.Where(item => item.Split('=')[0].IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0).Select(item => item.Substring(item.IndexOf("=", StringComparison.Ordinal) + 1)).FirstOrDefault();
        }
    }
}
