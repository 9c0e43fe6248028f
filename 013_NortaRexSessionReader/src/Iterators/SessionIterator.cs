/*
 * Turns XPath selections over the session file into entity objects. Each public method takes an
 * iterator that sits before its first match, calls MoveNext once and then reads attributes from
 * Current. Some methods also walk Current down to child elements and across siblings. Because
 * Current is moved during reading, a method that must start from the first match needs a fresh
 * Select from the caller.
 */
using System.Xml.XPath;
using NortaRex.SessionReader.Entities;
using NortaRex.SessionReader.Helpers;

namespace NortaRex.SessionReader.Iterators
{
    class SessionIterator
    {
        /// <summary>
        /// Reads the scalar session settings from the attributes of the first Session element.
        /// Online is true only when the attribute equals YES in any letter case, so a missing
        /// attribute or any other text gives false. Each integer attribute goes through int.Parse
        /// and throws if it is absent or not a number.
        /// </summary>
        public static Session GetSession(XPathNodeIterator nodeIterator)
        {
            nodeIterator.MoveNext();

            return new Session()
                {
                    Id = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "SessionId"),
                    ConnectionId = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "ConnectionId"),
                    Online = nodeIterator.Current.GetAttribute("Online", "").Equals("YES", System.StringComparison.OrdinalIgnoreCase),
                    UserId = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "UserId"),
                    UserInit = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "UserInit"),
                    Language = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "Language"),
                    DateFormat = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "DateFormat"),
                    DBVersion = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "DBVersion"),
                    TraceLevel = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "TraceLevel"),
                    ReportLogo1 = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ReportLogo1"),
                    ReportLogo2 = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ReportLogo2")
                };
        }

        /// <summary>
        /// Returns the encoded code attributes unchanged and leaves decoding to SessionReader; note
        /// that the CompleteDataCode attribute is stored in ComplateDataCode.
        /// </summary>
        public static XmlCodeReader GetCodes(XPathNodeIterator nodeIterator)
        {
            nodeIterator.MoveNext();

            return new XmlCodeReader()
            {
                DataCode = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "DataCode"),
                ComplateDataCode = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "CompleteDataCode"),
                FeatureCode = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "FeatureCode"),
                HelpValue = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "HelpValue"),
                ExtraHelpValue = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ExtraHelpValue"),
            };
        }

        /// <summary>
        /// Reads the seven stored directory paths from the Session element's attributes; TempDir
        /// and VdfDir are computed from them later.
        /// </summary>
        public static SessionDir GetSessionDir(XPathNodeIterator nodeIterator)
        {
            nodeIterator.MoveNext();

            return new SessionDir()
            {
                ProjectDir =  XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ProjectDir"),
                PictureDir = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "PictureDir"),
                SysDir = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "SysDir"),
                PhoneDir = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "PhoneDir"),
                DataDir = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "DataDir"),
                BaseDir = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "BaseDir"),
                ProgramFilesDir = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ProgramFilesDir")
            };
        }

        /// <summary>
        /// Builds the park from the Park element: first its ParkName attribute, then one unit per
        /// child element.
        /// </summary>
        public static Park GetSessionPark(XPathNodeIterator nodeIterator)
        {
            nodeIterator.MoveNext();

            var park = new Park(XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ParkName"));
            // Descends to the first child of the Park element; GetUnit and the loop below read
            // from Current at that position.
            nodeIterator.Current.MoveToFirstChild();

            // The first unit is read before the loop because MoveToFirstChild has already
            // positioned Current there. The loop's MoveToNext then steps across the following
            // siblings until it returns false. Example: three unit elements give one read here and
            // two inside the loop.
            park.AddUnit(GetUnit(nodeIterator));
            while (nodeIterator.Current.MoveToNext())
            {
                park.AddUnit(GetUnit(nodeIterator));
            }

            return park;
        }

        /// <summary>
        /// Reads one user scenario. ScenarioActive comes from the UserScenarios element,
        /// SScenarioId and ScenarioName from its first child, and the unit ids from that child's
        /// children. Only the first scenario child is read, because Current descends into it and
        /// never returns to its siblings.
        /// </summary>
        public static Scenario GetSessionScenario(XPathNodeIterator nodeIterator)
        {
            nodeIterator.MoveNext();
            var scenario = new Scenario() {ScenarioActive = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "ScenarioActive"),};

            nodeIterator.Current.MoveToFirstChild();

            scenario.SScenarioId = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "SScenarioId");
            scenario.ScenarioName = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ScenarioName");

            // Descends again, into the scenario's unit elements. The first id is read before the
            // loop, and the loop's MoveToNext collects the rest in document order.
            nodeIterator.Current.MoveToFirstChild();
            scenario.AddUnit(XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "SParkUnitId"));
            while (nodeIterator.Current.MoveToNext())
            {
                scenario.AddUnit(XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "SParkUnitId"));
            }

            return scenario;
        }

        /// <summary>
        /// Reads the Configuration attribute from the DatabaseOnline element and then from the next
        /// three sibling elements, in the order online, offline, offline master and FTP. The
        /// sibling order in the file therefore decides which string lands in which property. When a
        /// sibling is missing, MoveToNext leaves Current where it is, so the same attribute is read
        /// again.
        /// </summary>
        public static XmlDatabaseConnectionReader GetSessionDatabase(XPathNodeIterator nodeIterator)
        {
            nodeIterator.MoveNext();
            var connection = new XmlDatabaseConnectionReader()
                {
                    OnlineConnection = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "Configuration")
                };

            nodeIterator.Current.MoveToNext();

            connection.OfflineConnection = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "Configuration");

            nodeIterator.Current.MoveToNext();

            connection.OfflineMasterConnection = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "Configuration");

            nodeIterator.Current.MoveToNext();

            connection.FtpConnection = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "Configuration");

            nodeIterator.Current.MoveToNext();

            return connection;
        }

        /// <summary>
        /// Reads one park unit from the element under Current. SParkUnitId goes to the constructor
        /// and the other attributes to the setters, with the four integer ones parsed by int.Parse.
        /// </summary>
        private static ParkUnit GetUnit(XPathNodeIterator nodeIterator)
        {
            return new ParkUnit(XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "SParkUnitId"))
                {
                    CommunicationLabel = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "CommunicationLabel"),
                    DeviceTitle = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "DeviceTitle"),
                    EventListFileName = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "EventListFileName"),
                    EventListId = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "EventListId"),
                    ParkUnitSerialNumber = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ParkUnitSerialNumber"),
                    ParkUnitTitle = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "ParkUnitTitle"),
                    UnitTypeCapacity = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "UnitTypeCapacity"),
                    UnitTypeId = XmlReaderHelper.GetIntAttribute(nodeIterator.Current, "UnitTypeId"),
                    UnitTypeTitle = XmlReaderHelper.GetStringAttribute(nodeIterator.Current, "UnitTypeTitle")
                };
        }
    }
}
