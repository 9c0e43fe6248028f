/*
 * Picks a reference curve by type, with an optional nullable reference curve id.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMReferenceCurveSelection
	{
		[DataMember]
		public ContractPCMReferenceCurveTypes ReferenceCurveType { get; set; }

		[DataMember]
		public Int32? ReferenceCurveId { get; set; }
    }
}
