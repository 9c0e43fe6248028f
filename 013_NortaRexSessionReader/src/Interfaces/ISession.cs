/*
 * Read-only result of SessionReader.ReadSession. It holds the session's scalar settings, its
 * directories, park and user scenarios, the decoded online, offline and offline master database
 * connections, the FTP connection and the decoded feature codes. ReadSession returns null instead
 * of an instance when reading fails.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NortaRex.SessionReader.Interfaces
{
    public interface ISession
    {
        int Id { get; }
        int ConnectionId { get; }
        bool Online { get; }
        int UserId { get; }
        string UserInit { get; }
        string Language { get; }
        int DateFormat { get; }
        string Phonebook { get; }
        string ReportLogo1 { get; }
        string ReportLogo2 { get; }
        string DBVersion { get; }
        int TraceLevel { get; }

        ISessionDir SessionDir { get; }
        IPark Park { get; }
        ReadOnlyCollection<IScenario> UserScenarios { get; }

        IDatabaseConnection OnlineConnection { get; }
        IDatabaseConnection OfflineConnection { get; }
        IDatabaseConnection OfflineMasterConnection { get; }

        IFtpConnection FtpConnection { get; }
        List<int> FeatureCodeList { get; }
    }
}
