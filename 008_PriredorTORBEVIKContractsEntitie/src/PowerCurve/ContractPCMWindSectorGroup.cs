/*
 * Minimal wind sector group reference, made of an id and a title.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMWindSectorGroup
	{
		[DataMember]
		public Int32 Id { get; set; }

		[DataMember]
		public String Title { get; set; }
    }
}
