/*
 * Reference curve variant of ContractPCMCurve whose constructor presets CurveType to
 * ReferenceCurve.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
	[DataContract]
	public class ContractPCMReferenceCurve : ContractPCMCurve
    {
        public ContractPCMReferenceCurve()
        {
            CurveType = ContractCurveType.ReferenceCurve;
        }
    }
}
