// SessionFile: writes a session file the way NortaRex.SessionReader (013) reads it.
//
//   var file = new SessionFile
//   {
//       OnlineConnection = SessionFile.SqlConnectionString("127.0.0.1", 20300, "TORBEVIK", "sa", "pw"),
//       FtpConnection = SessionFile.FtpConnectionString("127.0.0.1", 2121, "ftpuser", "ftppw", "/data"),
//       Units = { new SessionFile.Unit(7, "WTG 07") },
//   };
//   string path = file.WriteTemp();          // or file.Write(path); delete the file when done
//   ISession session = new SessionReader(path).ReadSession();
//
// Every property has a usable default (park "Test Park" with one unit 1, scenario 1 over unit 1, user 1 "ADM",
// language "en", online, folders under a temp directory, no FTP connection). The connection strings, the feature
// codes and the dongle codes are encoded with the session file's own encoding, so that SessionDecoder decodes them.
// An empty connection string is written as an empty attribute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Suite.Tests.Common
{
    public class SessionFile
    {
        public class Unit
        {
            public Unit(int id, string title) { Id = id; Title = title; }
            public int Id { get; set; }
            public string Title { get; set; }
            public int CommunicationLabel { get; set; }
            public string SerialNumber { get; set; } = "SN";
            public int UnitTypeId { get; set; } = 1;
            public string UnitTypeTitle { get; set; } = "Type";
            public string DeviceTitle { get; set; } = "Device";
            public int UnitTypeCapacity { get; set; } = 2000;
            public int EventListId { get; set; } = 1;
            public string EventListFileName { get; set; } = "events.xml";
        }

        // Keys of the encoding: HelpValue[0..3] and ExtraHelpValue[0..1].
        private const string HelpValue = "Kq7z";
        private const string ExtraHelpValue = "m3";

        public int SessionId { get; set; } = 1;
        public int ConnectionId { get; set; } = 1;
        public bool Online { get; set; } = true;
        public int UserId { get; set; } = 1;
        public string UserInit { get; set; } = "ADM";
        public string Language { get; set; } = "en";
        public int DateFormat { get; set; }
        public string DBVersion { get; set; } = "3.30.0";
        public int TraceLevel { get; set; }
        public string ReportLogo1 { get; set; } = "logo1.png";
        public string ReportLogo2 { get; set; } = "logo2.png";

        public string ParkName { get; set; } = "Test Park";
        public List<Unit> Units { get; } = new List<Unit>();

        public int ScenarioActive { get; set; } = 1;
        public int ScenarioId { get; set; } = 1;
        public string ScenarioName { get; set; } = "Scenario";
        /// <summary>Units of the scenario; empty: the ids of Units.</summary>
        public List<int> ScenarioUnits { get; } = new List<int>();

        /// <summary>Folder under which the default folders lie (ProjectDir, PictureDir, ... end with a separator).</summary>
        public string BaseDir { get; set; } = Path.Combine(Path.GetTempPath(), "session") + Path.DirectorySeparatorChar;
        public string ProjectDir { get; set; }
        public string PictureDir { get; set; }
        public string SysDir { get; set; }
        public string PhoneDir { get; set; }
        public string DataDir { get; set; }
        public string ProgramFilesDir { get; set; }

        public string OnlineConnection { get; set; } = SqlConnectionString("127.0.0.1", 0, "TORBEVIK", "sa", "sa");
        public string OfflineConnection { get; set; } = "";
        public string OfflineMasterConnection { get; set; } = "";
        public string FtpConnection { get; set; } = "";

        public List<int> FeatureCodes { get; } = new List<int>();
        /// <summary>Dongle codes that are set (1 to 97).</summary>
        public List<int> DongleCodes { get; } = new List<int>();

        /// <summary>"Data Source=server[,port];Initial Catalog=...;User ID=...;Password=..." (port 0: no port).</summary>
        public static string SqlConnectionString(string server, int port, string database, string user, string password)
        {
            return string.Format("Data Source={0}{1};Initial Catalog={2};User ID={3};Password={4}",
                server, port > 0 ? "," + port : "", database, user, password);
        }

        public static string FtpConnectionString(string address, int port, string user, string password, string virtualDir)
        {
            return string.Format("Address={0};Port={1};User ID={2};Password={3};Virtual Dir={4}", address, port, user, password, virtualDir);
        }

        /// <summary>Writes a new file in the temp folder and returns its path.</summary>
        public string WriteTemp()
        {
            var path = Path.Combine(Path.GetTempPath(), "session_" + Guid.NewGuid().ToString("N") + ".xml");
            Write(path);
            return path;
        }

        public void Write(string path)
        {
            var units = Units.Count > 0 ? Units : new List<Unit> { new Unit(1, "Unit 1") };
            var scenarioUnits = ScenarioUnits.Count > 0 ? ScenarioUnits : units.Select(u => u.Id).ToList();
            var dongle = new char[DongleCodes.Count > 0 ? DongleCodes.Max() : 0];
            for (int i = 0; i < dongle.Length; i++)
            {
                dongle[i] = DongleCodes.Contains(i + 1) ? '1' : '0';
            }

            using (var w = XmlWriter.Create(path, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartElement("WindManSessions");
                w.WriteStartElement("Session");
                Attr(w, "SessionId", SessionId);
                Attr(w, "ConnectionId", ConnectionId);
                Attr(w, "Online", Online ? "YES" : "NO");
                Attr(w, "UserId", UserId);
                Attr(w, "UserInit", UserInit);
                Attr(w, "Language", Language);
                Attr(w, "DateFormat", DateFormat);
                Attr(w, "DBVersion", DBVersion);
                Attr(w, "TraceLevel", TraceLevel);
                Attr(w, "ReportLogo1", ReportLogo1);
                Attr(w, "ReportLogo2", ReportLogo2);
                Attr(w, "DataCode", "");
                Attr(w, "CompleteDataCode", Encode(new string(dongle), ExtraHelpValue[1]));
                Attr(w, "FeatureCode", Encode(string.Join(",", FeatureCodes), ExtraHelpValue[1]));
                Attr(w, "HelpValue", HelpValue);
                Attr(w, "ExtraHelpValue", ExtraHelpValue);
                Attr(w, "BaseDir", BaseDir);
                Attr(w, "ProjectDir", ProjectDir ?? BaseDir + "Project" + Path.DirectorySeparatorChar);
                Attr(w, "PictureDir", PictureDir ?? BaseDir + "Picture" + Path.DirectorySeparatorChar);
                Attr(w, "SysDir", SysDir ?? BaseDir + "Sys" + Path.DirectorySeparatorChar);
                Attr(w, "PhoneDir", PhoneDir ?? BaseDir + "Phone" + Path.DirectorySeparatorChar);
                Attr(w, "DataDir", DataDir ?? BaseDir + "Data" + Path.DirectorySeparatorChar);
                Attr(w, "ProgramFilesDir", ProgramFilesDir ?? BaseDir + "Program" + Path.DirectorySeparatorChar);

                w.WriteStartElement("Park");
                Attr(w, "ParkName", ParkName);
                foreach (var u in units)
                {
                    w.WriteStartElement("ParkUnit");
                    Attr(w, "SParkUnitId", u.Id);
                    Attr(w, "ParkUnitTitle", u.Title);
                    Attr(w, "CommunicationLabel", u.CommunicationLabel);
                    Attr(w, "ParkUnitSerialNumber", u.SerialNumber);
                    Attr(w, "UnitTypeId", u.UnitTypeId);
                    Attr(w, "UnitTypeTitle", u.UnitTypeTitle);
                    Attr(w, "DeviceTitle", u.DeviceTitle);
                    Attr(w, "UnitTypeCapacity", u.UnitTypeCapacity);
                    Attr(w, "EventListId", u.EventListId);
                    Attr(w, "EventListFileName", u.EventListFileName);
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                w.WriteStartElement("UserScenarios");
                Attr(w, "ScenarioActive", ScenarioActive);
                w.WriteStartElement("Scenario");
                Attr(w, "SScenarioId", ScenarioId);
                Attr(w, "ScenarioName", ScenarioName);
                foreach (var id in scenarioUnits)
                {
                    w.WriteStartElement("ScenarioUnit");
                    Attr(w, "SParkUnitId", id);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();

                Connection(w, "DatabaseOnline", Encode(OnlineConnection, HelpValue[2]));
                Connection(w, "DatabaseOffline", Encode(OfflineConnection, HelpValue[0]));
                Connection(w, "DatabaseOfflineMaster", Encode(OfflineMasterConnection, HelpValue[3]));
                Connection(w, "Ftp", Encode(FtpConnection, ExtraHelpValue[0]));
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        /// <summary>The session file's encoding: XOR chain from the key, each char as two digits '0'+n, each digit as hex.</summary>
        public static string Encode(string value, char key)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            var plain = new char[499];
            value.CopyTo(0, plain, 0, value.Length);
            var hex = new StringBuilder();
            var previous = key;
            foreach (var c in plain)
            {
                previous = (char)(c ^ previous);
                hex.Append(((int)'0' + previous / 16).ToString("X2")).Append(((int)'0' + previous % 16).ToString("X2"));
            }
            return hex.ToString();
        }

        private static void Attr(XmlWriter w, string name, object value)
        {
            w.WriteAttributeString(name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        private static void Connection(XmlWriter w, string element, string configuration)
        {
            w.WriteStartElement(element);
            Attr(w, "Configuration", configuration);
            w.WriteEndElement();
        }
    }
}
