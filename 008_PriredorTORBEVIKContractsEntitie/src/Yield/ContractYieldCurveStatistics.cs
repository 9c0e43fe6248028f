/*
 * Yield curve statistics: a Single variance plus integer ManualEdited and Interpolated values.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldCurveStatistics
    {
        [DataMember]
        public Single Variance { get; set; }

        [DataMember]
        public Int32 ManualEdited { get; set; }

        [DataMember]
        public Int32 Interpolated { get; set; }
    }
}
