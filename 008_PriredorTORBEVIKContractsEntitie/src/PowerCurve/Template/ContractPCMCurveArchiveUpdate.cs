using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve.Template
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the stored power curve instance <see cref="ContractPCMCurveInstance" /> data.
    /// </summary>
    [DataContract]
    public class ContractPCMCurveArchiveUpdate
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Locked { get; set; }

        [DataMember]
        public int LastModifiedByUserId { get; set; }
    }
}
