/*
 * Holds one user session's values as a mutable object behind the read-only IVOBSession contract.
 * Id comes from the constructor and cannot change afterwards. Every other property has an internal
 * setter, so only code in this assembly can fill it in.
 */
using Priredor.TORBEVIK.Infrastructure.Interfaces;

namespace Priredor.TORBEVIK.Infrastructure.Entities
{
    class TORBEVIKSession : IVOBSession
    {
        public TORBEVIKSession(int id)
        {
            this.Id = id;
        }

        public int ConnectionId { get; internal set; }
        public int DateFormat { get; internal set; }
        public string DBVersion { get; internal set; }
        public IVOBFtpConnection FtpConnection { get; internal set; }
        public int Id { get; private set; }
        public string Language { get; internal set; }
        public IVOBDatabaseConnection OfflineConnection { get; internal set; }
        public IVOBDatabaseConnection OfflineMasterConnection { get; internal set; }
        public bool Online { get; internal set; }
        public IVOBDatabaseConnection OnlineConnection { get; internal set; }
        public IVOBPark Park { get; internal set; }
        public string Phonebook { get; internal set; }
        public string ReportLogo1 { get; internal set; }
        public string ReportLogo2 { get; internal set; }
        public IVOBSessionDir SessionDir { get; internal set; }
        public int TraceLevel { get; internal set; }
        public int UserId { get; internal set; }
        public string UserInit { get; internal set; }
        /// <summary>
        /// Callers cannot add or remove scenarios through this ReadOnlyCollection. The list changes
        /// only when the internal setter assigns a new collection.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<IVOBScenario> UserScenarios { get; internal set; }
    }
}
