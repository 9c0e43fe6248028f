/*
 * Norm curve with an id, title and description, plus three floats: air density and the cut-in and
 * cut-out wind speeds.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMNormCurve
	{
		[DataMember]
		public Int32 Id { get; set; }

		[DataMember]
		public String Title { get; set; }

		[DataMember]
		public String Description { get; set; }

		[DataMember]
		public float AirDensity { get; set; }

		[DataMember]
		public float CutInWindSpeed { get; set; }

		[DataMember]
		public float CutOutWindSpeed { get; set; }
    }
}
