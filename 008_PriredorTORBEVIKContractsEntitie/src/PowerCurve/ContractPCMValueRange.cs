/*
 * Single range from From to To, switched by Enabled. Nothing here orders From and To.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMValueRange
	{
		[DataMember]
		public Boolean Enabled { get; set; }

		[DataMember]
		public Single From { get; set; }

		[DataMember]
		public Single To { get; set; }
	}
}
