/*
 * Correction settings of a curve template: an on/off flag, a normalisation method, an optional air
 * density park unit and a site air density.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
	public class ContractPCMCorrectionSelection
	{
		[DataMember]
		public Boolean Enabled { get; set; }

		[DataMember]
		public ContractNormalisationMethod NormalisationMethod { get; set; }

		[DataMember]
		public Int32? AirDensityParkUnitId { get; set; }

		[DataMember]
		public decimal SiteAirDensity { get; set; }
    }
}
