/*
 * The combined result of reading a session file. SessionReader.ReadSession fills it in stages:
 * SessionIterator.GetSession supplies the scalar attributes, and the feature code list,
 * directories, park, user scenario and four decoded connections are assigned afterwards. The
 * internal setters let the reader populate these values while keeping them read-only outside the
 * assembly. The connection properties have public setters but are exposed only as getters through
 * ISession.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NortaRex.SessionReader.Interfaces;

namespace NortaRex.SessionReader.Entities
{
    class Session : ISession
    {
        private readonly List<IScenario> userScenarios = new List<IScenario>();

        public void AddUserScenario(IScenario scenario)
        {
            userScenarios.Add(scenario);
        }

        public int Id { get; internal set; }
        public int ConnectionId { get; internal set; }
        public bool Online { get; internal set; }
        public int UserId { get; internal set; }
        public string UserInit { get; internal set; }
        public string Language { get; internal set; }
        public int DateFormat { get; internal set; }
        public string Phonebook { get; internal set; }
        public string ReportLogo1 { get; internal set; }
        public string ReportLogo2 { get; internal set; }
        public string DBVersion { get; internal set; }
        public int TraceLevel { get; internal set; }
        public ISessionDir SessionDir { get; internal set; }
        public IPark Park { get; internal set; }
        /// <summary>
        /// Read-only view over the scenarios added by AddUserScenario; ReadSession adds exactly
        /// one.
        /// </summary>
        public ReadOnlyCollection<IScenario> UserScenarios { get { return userScenarios.AsReadOnly(); } }
        public IDatabaseConnection OnlineConnection { get; set; }
        public IDatabaseConnection OfflineConnection { get; set; }
        public IDatabaseConnection OfflineMasterConnection { get; set; }
        public IFtpConnection FtpConnection { get; set; }
        public List<int> FeatureCodeList { get; internal set; }
    }
}
