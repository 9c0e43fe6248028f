/*
 * Wind curve variant of ContractPCMCurve whose constructor presets CurveType to WindCurve.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
	[DataContract]
	public class ContractPCMWindCurve : ContractPCMCurve
	{
		public ContractPCMWindCurve()
		{
			CurveType = ContractCurveType.WindCurve;
		}
	}
}
