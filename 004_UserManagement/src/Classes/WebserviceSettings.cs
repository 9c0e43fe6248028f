using NortaRex.SessionReader;
using NortaRex.SessionReader.Interfaces;
using System.Collections.Generic;

namespace UserManagement.Classes
{
    public static class WebServiceSettings
    {
        private static ISession Session { get; set; }
        public static string Host { get; set; }
        public static string UserName { get; set; }
        public static SettingsParseState ParseError { get; set; }
        public static bool ManagingSelf { get; set; }
        public static string ConnectionString { get; set; }
        public static string DBVersion { get; set; }
        public static string ReportLogo1 { get; set; }
        public static string ReportLogo2 { get; set; }
        public static int UserId { get; set; }
        public static Priredor.TORBEVIK.Modules.Common.Entities.User User { get; set; }

        private static string sessionGuid = string.Empty;
        public static string SessionGuid
        {
            get { return sessionGuid; }
            set { sessionGuid = value; }
        }
        private static string processId = string.Empty;
        public static string ProcessId
        {
            get { return processId; }
            set { processId = value; }
        }

        public static string SysDir { get; set; }
        public static string ProjectDir { get; set; }
        public static string Language { get; set; }

        public static List<int> AdminFeatures = new List<int>();
        public static List<int> AdminRoles = new List<int>();
        public static string AdminUserName { get; set; }
        public static bool AdminIsSuper { get; set; }
        public static bool CanAdminRole(int RoleId)
        {
            if (AdminIsSuper)
            {
                return true;
            }
            return AdminRoles.Contains(RoleId);
        }
        public static bool CanAdminFeature(int FeatureId)
        {
            if (AdminIsSuper)
            {
                return true;
            }
            return AdminFeatures.Contains(FeatureId);
        }
    }
}
