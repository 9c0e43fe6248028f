/*
 * Holds process-wide settings read from a session file, plus the signed-in administrator's rights.
 * ReadSession must run first: it fills the host, user, database version, directories and language,
 * copies some of them into StartupArgs, and records the outcome in ParseError. WebserviceInvoker
 * builds its endpoint addresses from Host and reads the copied database version. CanAdminRole and
 * CanAdminFeature grant everything when AdminIsSuper is set, and otherwise look the id up in
 * AdminRoles or AdminFeatures.
 */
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
        /// <summary>
        /// Set by ReadSession on every path; until then it holds the enum's default.
        /// </summary>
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

        /// <summary>
        /// Both lists start empty, so a non-super admin with no ids added is granted nothing.
        /// </summary>
        public static List<int> AdminFeatures = new List<int>();
        public static List<int> AdminRoles = new List<int>();
        public static string AdminUserName { get; set; }
        public static bool AdminIsSuper { get; set; }
        public static bool CanAdminRole(int roleId)
        {
            if (AdminIsSuper)
            {
                return true;
            }
            return AdminRoles.Contains(roleId);
        }
        /// <summary>
        /// A null, empty or nonexistent path yields FileNotFound, and a null result from the reader
        /// yields InvalidFileFormat; in both cases no other property changes. ReportLogo2 is never
        /// set here.
        /// </summary>
        public static void ReadSession(string sessionFile)
        {
            if (string.IsNullOrEmpty(sessionFile) || !System.IO.File.Exists(sessionFile))
            {
                ParseError = SettingsParseState.FileNotFound;
                return;
            }
            Session = new SessionReader(sessionFile).ReadSession();
            if (Session == null)
            {
                ParseError = SettingsParseState.InvalidFileFormat;
                return;
            }
            // The service runs on the database server; an instance name or port is not part of
            // its host name.
            Host = Session.OnlineConnection.Address.Split('\\', ',')[0];
            UserName = Session.UserInit;
            UserId = Session.UserId;
            DBVersion = Session.DBVersion;
            ReportLogo1 = Session.ReportLogo1;
            SysDir = Session.SessionDir.SysDir;
            ProjectDir = Session.SessionDir.ProjectDir;
            Language = Session.Language;
            // Copied into StartupArgs because WebserviceInvoker.Create reads the database version
            // from there.
            Priredor.TORBEVIK.Modules.Common.Entities.StartupArgs.DbVersion = Session.DBVersion;
            Priredor.TORBEVIK.Modules.Common.Entities.StartupArgs.ParkName = Session.Park.ParkName;
            Priredor.TORBEVIK.Modules.Common.Entities.StartupArgs.UserInit = Session.UserInit;
            ParseError = SettingsParseState.Success;
        }
        public static bool CanAdminFeature(int featureId)
        {
            if (AdminIsSuper)
            {
                return true;
            }
            return AdminFeatures.Contains(featureId);
        }
    }
}
