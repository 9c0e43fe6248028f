/*
 * Wind curve point that adds an integer Bins value to the inherited wind speed.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMWindCurvePoint : ContractPCMCurvePointBase
    {
        [DataMember]
        public Int32 Bins { get; set; }
    }
}
