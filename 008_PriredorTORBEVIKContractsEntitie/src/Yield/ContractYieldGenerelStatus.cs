/*
 * Summary yield status. It counts turbines configured and not configured, and yield curves locked
 * and not locked. It gives the next scheduled generation time, curve quality counts, and a
 * progress percentage with a failure code.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldGenerelStatus
    {
        [DataMember]
        public Int32 TurbineTotal { get; set; }

        [DataMember]
        public Int32 TurbinesConfigured { get; set; }

        /// <summary>
        /// Sent as a separate value. Nothing here keeps TurbinesConfigured plus
        /// TurbinesNotConfigured equal to TurbineTotal.
        /// </summary>
        [DataMember]
        public Int32 TurbinesNotConfigured { get; set; }

        [DataMember]
        public Int32 YieldCurvesLocked { get; set; }

        [DataMember]
        public Int32 YieldCurvesNotLocked { get; set; }

        [DataMember]
        public DateTime NextScheduledGenerationTime { get; set; }

        [DataMember]
        public Int32 CurvesWithMissingGaps { get; set; }

        [DataMember]
        public Int32 CurvesWithMissingBins { get; set; }

        [DataMember]
        public Int32 CurvesOk { get; set; }

        [DataMember]
        public Single StatusPercent { get; set; }

        [DataMember]
        public Int32 FailureStatus { get; set; }
    }
}
