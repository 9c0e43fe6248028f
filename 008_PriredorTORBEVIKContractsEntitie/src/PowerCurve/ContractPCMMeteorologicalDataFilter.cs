/*
 * Switch with an optional park unit id, used by templates for rainy and icy periods.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMMeteorologicalDataFilter
	{
		[DataMember]
		public Boolean Enabled { get; set; }

		[DataMember]
		public Int32? ParkUnitId { get; set; }
    }
}
