/*
 * Wind direction selection: a value range plus an optional nullable park unit id.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMWindDirectionSelection
	{
		[DataMember]
		public ContractPCMValueRange ValueRange { get; set; }

		[DataMember]
		public Int32? ParkUnitId { get; set; }
    }
}
