/*
 * Scatter curve variant of ContractPCMCurve whose constructor presets CurveType to ScatterCurve.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
	[DataContract]
	public class ContractPCMScatterCurve : ContractPCMCurve
	{
		public ContractPCMScatterCurve()
		{
			CurveType = ContractCurveType.ScatterCurve;
		}
	}
}
