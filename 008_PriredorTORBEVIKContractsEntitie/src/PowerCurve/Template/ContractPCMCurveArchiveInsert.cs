using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve.Template
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the stored power curve instance <see cref="ContractPCMCurveInstance" /> data.
    /// </summary>
    [DataContract]
    public class ContractPCMCurveArchiveInsert
    {
        [DataMember]
        public DateTime TimeFrom { get; set; }

        [DataMember]
        public DateTime TimeTo { get; set; }

        [DataMember]
        public int[] ParkUnitIds { get; set; }

        [DataMember]
        public int SectorType { get; set; }

        [DataMember]
        public int? SectorId { get; set; }

        [DataMember]
        public int CurveType { get; set; }

        [DataMember]
        public int CurveTemplateId { get; set; }

        [DataMember]
        public DateTime? ScheduleTime { get; set; }

        [DataMember]
        public int LastModifiedByUserId { get; set; }
    }
}
