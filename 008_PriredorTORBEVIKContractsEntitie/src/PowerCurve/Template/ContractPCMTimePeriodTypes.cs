/*
 * Defines the time periods, serializable over WCF, used to filter curve archives. Numbering starts
 * at 1, so 0 names no period.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve.Template
{
    [DataContract]
    public enum ContractPCMTimePeriodTypes
    {
        [EnumMember]
        All = 1,
        [EnumMember]
        Week = 2,
        [EnumMember]
        TwoWeeks = 3,
        [EnumMember]
        Month = 4,
        [EnumMember]
        Year = 5
    }
}
