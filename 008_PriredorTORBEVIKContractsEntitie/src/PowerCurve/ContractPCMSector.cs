/*
 * Sector of a park unit, bounded by decimal start and end angles, with an optional number.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
	[DataContract]
	public class ContractPCMSector
	{
		[DataMember]
		public Int32 ParkUnitId { get; set; }

		[DataMember]
		public Int32 SectorId { get; set; }

		[DataMember]
		public Int32? SectorNumber { get; set; }

		[DataMember]
		public decimal SectorStartAngle { get; set; }

		[DataMember]
		public decimal SectorEndAngle { get; set; }

		/// <summary>
		/// A plain Int32 here, unlike the ContractPCMSectorTypes value on ContractPCMCurveArchive.
		/// </summary>
		[DataMember]
		public Int32 SectorType { get; set; }
	}
}
