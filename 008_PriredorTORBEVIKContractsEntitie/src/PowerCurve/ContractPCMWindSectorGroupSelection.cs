/*
 * Switches wind sector grouping on or off, picks an optional group id and flags whether exclusion
 * sectors apply.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMWindSectorGroupSelection
	{
		[DataMember]
		public Boolean Enabled { get; set; }

		[DataMember]
		public Int32? WindSectorGroupId { get; set; }

		[DataMember]
		public Boolean ApplyExclusionSectors { get; set; }
    }
}
