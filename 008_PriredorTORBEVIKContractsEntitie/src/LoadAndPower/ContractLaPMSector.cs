using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.LoadAndPower
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the load and power calculation sector data.
    /// </summary>
    [DataContract]
    public class ContractLaPMSector
    {
        [DataMember] public int SectorId { get; set; }

        [DataMember] public decimal StartAngle { get; set; }

        [DataMember] public decimal EndAngle { get; set; }

        [DataMember] public decimal Hysteresis { get; set; }

        [DataMember] public int PartialLoadMode { get; set; }

        [DataMember] public int FullLoadLowWindMode { get; set; }

        [DataMember] public int FullLoadHighWindMode { get; set; }

        [DataMember] public decimal FullLoadWindThreshold { get; set; }

        [DataMember] public int SectorNumber { get; set; }
    }
}
