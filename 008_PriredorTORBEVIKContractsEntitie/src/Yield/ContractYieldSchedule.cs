/*
 * Schedule window from From to To with an interval value. The property shares its type's name.
 */
using System;
using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldSchedule
    {
        [DataMember]
        public DateTime From { get; set; }

        [DataMember]
        public DateTime To { get; set; }

        [DataMember]
        public ContractScheduleInterval ContractScheduleInterval { get; set; }
    }
}
