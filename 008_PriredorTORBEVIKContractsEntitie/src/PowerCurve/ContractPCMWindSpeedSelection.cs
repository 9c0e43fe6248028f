using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the PCM wind speed range data <see cref="ContractPCMValueRange" />.
    /// </summary>
    [DataContract]
    public class ContractPCMWindSpeedSelection
    {
        [DataMember]
        public ContractPCMValueRange ValueRange { get; set; }

        [DataMember]
        public int? ParkUnitId { get; set; }

        [DataMember]
        public int AnemometerId { get; set; }

        [DataMember]
        public ContractValueTypes ValueType { get; set; }

        [DataMember]
        public ContractPCMWindSpeedTypes WindSpeedType { get; set; }
    }
}
