/*
 * Wraps a list of yield power curves with an integer Index.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldPowerCurveResult
    {
        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public List<ContractYieldPowerCurve> PowerCurves { get; set; }
    }
}
