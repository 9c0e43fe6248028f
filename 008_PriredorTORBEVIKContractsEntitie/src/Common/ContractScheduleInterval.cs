using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that describes the schedule intervals.
    /// </summary>
    [DataContract]
    public enum ContractScheduleInterval
    {
        [EnumMember] Daily = 1,

        [EnumMember] Weekly = 2,

        [EnumMember] Monthly = 3,

        [EnumMember] Yearly = 4
    }
}
