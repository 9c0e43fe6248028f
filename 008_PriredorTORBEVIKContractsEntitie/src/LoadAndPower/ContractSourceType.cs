/*
 * Tells whether sector data came from the turbine or SCADA.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.LoadAndPower
{
    [DataContract]
    public enum ContractSourceType
    {
        [EnumMember] Turbine,

        [EnumMember] SCADA
    }
}
