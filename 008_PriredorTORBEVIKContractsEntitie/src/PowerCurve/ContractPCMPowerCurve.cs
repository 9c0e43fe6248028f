/*
 * Power curve variant of ContractPCMCurve whose constructor presets CurveType to PowerCurve.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
	[DataContract]
	public class ContractPCMPowerCurve : ContractPCMCurve
	{
		public ContractPCMPowerCurve()
		{
			CurveType = ContractCurveType.PowerCurve;
		}
	}
}
