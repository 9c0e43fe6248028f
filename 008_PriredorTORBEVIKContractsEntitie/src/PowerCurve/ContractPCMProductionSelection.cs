/*
 * Holds the production value type a curve template selects, as one ContractValueTypes value.
 */
using System;
using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
	[DataContract]
    public class ContractPCMProductionSelection
    {
        [DataMember]
        public ContractValueTypes ValueType { get; set; }
    }
}
