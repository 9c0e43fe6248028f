using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that describes  the device types.
    /// </summary>
    [DataContract]
    public enum ContractDeviceType
    {
        [EnumMember] Turbine,

        [EnumMember] MetrologicalStation,

        [EnumMember] GridStation,

        [EnumMember] SubStation
    }
}
