/*
 * Scatter curve point that adds a timestamp and a power value to the inherited wind speed.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
    public class ContractPCMScatterCurvePoint : ContractPCMCurvePointBase
    {
        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public float Power { get; set; }
    }
}
