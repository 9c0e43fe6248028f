/*
 * Selects which records to request: all, only the latest, or historic ones.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    [DataContract]
    public enum ContractOptionType
    {
        [EnumMember] All = 1,

        [EnumMember] Latest = 2,

        [EnumMember] Historic = 3
    }
}
