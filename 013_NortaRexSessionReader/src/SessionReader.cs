/*
 * Reads a session file through XPath and returns it as an ISession. The constructor only checks
 * that the file exists; each call to ReadSession or HasDongleCode reopens and reparses the file.
 * ReadSession selects the Session, Park, UserScenarios and DatabaseOnline paths in turn and hands
 * each iterator to SessionIterator. It decodes the encoded attributes with SessionDecoder, taking
 * each key as one character of the HelpValue or ExtraHelpValue attribute. ConnectionStringHelper
 * then splits the decoded connection strings into their parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using NortaRex.SessionReader.Entities;
using NortaRex.SessionReader.Helpers;
using NortaRex.SessionReader.Interfaces;
using NortaRex.SessionReader.Iterators;
using log4net;

namespace NortaRex.SessionReader
{
    /// <summary>
    /// Used to read the given VORPA session file and return a session object.
    /// </summary>
    public class SessionReader
    {
        private readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        private readonly string sessionFileName;
        /// <summary>
        /// Number of dongle codes that can be queried; codes are numbered from 1 up to this value.
        /// </summary>
        private const int DongleCodeLength = 97;

        /// <summary>
        /// Used to initailize an instance of the SessionReader
        /// </summary>
        /// <param name="sessionFileName">The VORPA session file to be read</param>
        public SessionReader(string sessionFileName)
        {
            // Fails fast with FileNotFoundException, so no reader exists for a missing file; the
            // file's contents are only read later.
            Guard.GuardFileExists(sessionFileName);
            this.sessionFileName = sessionFileName;
        }

        /// <summary>
        /// Used to read the VORPA session
        /// </summary>
        /// <returns>The session object</returns>
        public ISession ReadSession()
        {
            // Any exception from parsing or decoding is logged as fatal and turned into a null
            // result, so callers must check for null.
            try
            {
                return ReadSession(sessionFileName);
            }
            catch (Exception e)
            {
                logger.FatalFormat("An error occurred while reading the session\r\n{0}", e.Message);
            }

            return null;
        }

        /// <summary>
        /// Used to check whether the requested dongle code is enabled or not
        /// </summary>
        /// <param name="dongleCode">The dongle code to check</param>
        /// <returns>True if the given dongle code is enabled, otherwise false</returns>
        public bool HasDongleCode(int dongleCode)
        {
            // Turns the 1-based code into an index into the decoded characters. For example, code
            // 1 reads index 0 and code 97 reads index 96, while 0 or 98 return false before the
            // file is opened.
            dongleCode--;
            if (dongleCode < 0 || dongleCode >= DongleCodeLength)
            {
                return false;
            }

            var xPathDoc = new XPathDocument(sessionFileName);
            var iterator = xPathDoc.CreateNavigator().Select(PathHelper.SessionPath);
            var codes = SessionIterator.GetCodes(iterator);

            // The data code is decoded with the second character of ExtraHelpValue as its key, the
            // same key GetFeatureCodes uses. This call sits outside the try below, so errors from
            // reading or decoding reach the caller.
            var dataCode = SessionDecoder.DecodeString(codes.ComplateDataCode, codes.ExtraHelpValue[1]);
            // Every slot starts as '\0', so positions beyond the decoded text read as disabled.
            var dataCodeNumbers = new char[DongleCodeLength];
            // If the decoded text is longer than the array, the copy throws; the catch then clears
            // every slot, so all codes read as disabled.
            try
            {
                if (dataCode == string.Empty)
                {
                    for (int i = 0; i < DongleCodeLength; i++)
                    {
                        dataCodeNumbers[i] = '\0';
                    }
                }
                else
                {
                    for (int i = 0; i < dataCode.Length; i++)
                    {
                        if (i <= dataCode.Length)
                        {
                            dataCodeNumbers[i] = dataCode[i];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("An error occurred while reading the session\r\n{0}", e.Message);

                for (int i = 0; i < DongleCodeLength; i++)
                {
                    dataCodeNumbers[i] = '\0';
                }
            }

            // A code is enabled when the low bit of its character is set; for example '1' (0x31)
            // gives true, while '0' (0x30) or '\0' gives false.
            return (dataCodeNumbers[dongleCode] & 1) != 0;
        }

        /// <summary>
        /// Parses the file once and runs every query on the same navigator. Exceptions from
        /// parsing, int.Parse or decoding are not handled here but by the public ReadSession.
        /// </summary>
        private static Session ReadSession(string sessionFileName)
        {
            var xPathDoc = new XPathDocument(sessionFileName);
            var navigator = xPathDoc.CreateNavigator();
            var iterator = navigator.Select(PathHelper.SessionPath);

            var session = SessionIterator.GetSession(iterator);
            iterator = navigator.Select(PathHelper.SessionPath);
            var codes = SessionIterator.GetCodes(iterator);
            // The codes are read before the connections because their help-value characters are
            // the decoding keys used below.
            session.FeatureCodeList = GetFeatureCodes(codes);

            session.SessionDir = SessionIterator.GetSessionDir(iterator);

            iterator = navigator.Select(PathHelper.ParkPath);
            session.Park = SessionIterator.GetSessionPark(iterator);

            iterator = navigator.Select(PathHelper.UserScenarioPath);
            var scenario = SessionIterator.GetSessionScenario(iterator);
            session.AddUserScenario(scenario);

            iterator = navigator.Select(PathHelper.DatabaseOnlinePath);
            var connection = SessionIterator.GetSessionDatabase(iterator);
            // Each connection uses its own key character: HelpValue positions 2, 0 and 3 for
            // online, offline and offline master, and ExtraHelpValue position 0 for FTP. Those
            // strings must be long enough, or the indexing throws.
            session.OnlineConnection = GetDataBaseConnection(SessionDecoder.DecodeString(connection.OnlineConnection, codes.HelpValue[2]));
            session.OfflineConnection = GetDataBaseConnection(SessionDecoder.DecodeString(connection.OfflineConnection, codes.HelpValue[0]));
            session.OfflineMasterConnection = GetDataBaseConnection(SessionDecoder.DecodeString(connection.OfflineMasterConnection, codes.HelpValue[3]));
            session.FtpConnection = GetFtpConnection(SessionDecoder.DecodeString(connection.FtpConnection, codes.ExtraHelpValue[0]));

            return session;
        }

        /// <summary>
        /// Decodes the feature code with the second ExtraHelpValue character and splits it on
        /// commas, skipping empty entries and entries that are not integers. Example: "3,,12,x"
        /// gives [3, 12].
        /// </summary>
        private static List<int> GetFeatureCodes(XmlCodeReader codes)
        {
            var list = new List<int>();
            var featureCode = SessionDecoder.DecodeString(codes.FeatureCode, codes.ExtraHelpValue[1]);
            foreach (var item in featureCode.Split(new[] { ",", }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i;
                if (int.TryParse(item, out i))
                {
                    list.Add(i);
                }
            }
            return list;
        }

        /// <summary>
        /// Keeps the full decoded string and looks up each part by key; a part with no matching key
        /// is null.
        /// </summary>
        private static IDatabaseConnection GetDataBaseConnection(string connectionString)
        {
            return new DatabaseConnetion()
            {
                ConnectionString = connectionString,
                Address = ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.DataBaseAddress),
                Name = ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.DataBaseName),
                Password = ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.DataBasePassword),
                User = ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.DataBaseUser)
            };
        }

        /// <summary>
        /// The port must be present and numeric, because int.Parse throws otherwise and ReadSession
        /// then returns null.
        /// </summary>
        private static IFtpConnection GetFtpConnection(string connectionString)
        {
            return new FtpConnection()
                {
                    ConnectionString = connectionString,
                    Address = ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.FtpAddress),
                    Password = ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.FtpPassword),
                    Port = int.Parse(ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.FtpPort)),
                    UserId = ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.FtpUserId),
                    FtpVirtualDir = ConnectionStringHelper.ReadConnectionStringValue(connectionString, ConnectionStringHelper.FtpVirtualDir)
                };
        }
    }
}
