/*
 * Free stream settings as an enable flag and seven float factors, FactorA to FactorG. The type
 * gives the factors no meaning or range, and unset factors default to 0.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
	[DataContract]
    public class ContractPCMFreeStream
    {
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public float FactorA { get; set; }

        [DataMember]
        public float FactorB { get; set; }

        [DataMember]
        public float FactorC { get; set; }

        [DataMember]
        public float FactorD { get; set; }

        [DataMember]
        public float FactorE { get; set; }

        [DataMember]
        public float FactorF { get; set; }

        [DataMember]
        public float FactorG { get; set; }
    }
}
