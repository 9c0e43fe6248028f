/*
 * Carries the four still encoded Configuration attributes, read in sibling order, until
 * SessionReader decodes each into a connection object.
 */
namespace NortaRex.SessionReader.Helpers
{
    class XmlDatabaseConnectionReader
    {
        public string OnlineConnection { get; set; }
        public string OfflineConnection { get; set; }
        public string OfflineMasterConnection { get; set; }
        public string FtpConnection { get; set; }
    }
}
