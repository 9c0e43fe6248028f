/*
 * Serializable description of an anemometer: numeric id, title, description and a unit type id.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMAnemometer
	{
		[DataMember]
		public Int32 Id { get; set; }

		[DataMember]
		public String Title { get; set; }

		[DataMember]
		public String Description { get; set; }

		[DataMember]
		public Int32 UnitTypeId { get; set; }
	}
}
