/*
 * Data contract for a stored curve archive. It holds descriptive text, the TimeFrom to TimeTo
 * window, curve and sector type, the covered park units and its template id. It also holds
 * progress, failure, schedule, lock and audit fields.
 */
using System;
using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
    public class ContractPCMCurveArchive
    {
        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public DateTime TimeFrom { get; set; }

        [DataMember]
        public DateTime TimeTo { get; set; }

        [DataMember]
        public ContractCurveType CurveType { get; set; }

        [DataMember]
        public ContractPCMSectorTypes SectorType { get; set; }

        /// <summary>
        /// Nullable, so an archive can be sent without a single sector id.
        /// </summary>
        [DataMember]
        public Int32? SectorId { get; set; }

        /// <summary>
        /// An array of park unit ids. It stays null after deserialization if the sender omits it.
        /// </summary>
        [DataMember]
        public Int32[] ParkUnitIds { get; set; }

        [DataMember]
        public Int32 CurveArchiveTemplateId { get; set; }

        /// <summary>
        /// Single, so the percentage can be fractional.
        /// </summary>
        [DataMember]
        public Single StatusPercent { get; set; }

        [DataMember]
        public Int32 FailureStatus { get; set; }

        [DataMember]
        public DateTime ScheduleTimeStamp { get; set; }

        [DataMember]
        public Int32 LastModifiedByUserId { get; set; }

        [DataMember]
        public DateTime LastModifiedDateTimeStamp { get; set; }

        [DataMember]
        public DateTime CreatedDateTimeStamp { get; set; }

        [DataMember]
        public bool Locked { get; set; }
    }
}
