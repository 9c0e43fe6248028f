using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that describes the aggregated value types.
    /// </summary>
    [DataContract]
    public enum ContractValueTypes
    {
        [EnumMember] Average = 1,

        [EnumMember] Minimum = 2,

        [EnumMember] Maximum = 3
    }
}
