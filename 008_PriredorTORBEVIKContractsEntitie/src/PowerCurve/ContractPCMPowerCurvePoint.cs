using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /// <summary>
    /// Power value paired with the base wind speed.
    /// </summary>
    [DataContract]
    public class ContractPCMPowerCurvePoint : ContractPCMCurvePointBase
    {
        [DataMember]
        public float Power { get; set; }
    }
}
