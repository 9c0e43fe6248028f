using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that describes available wind speed types for wind speed selection.
    /// </summary>
    [DataContract]
    public enum ContractPCMWindSpeedTypes
    {
        [EnumMember] Actual = 1,

        [EnumMember] FreeWindSpeed = 2
    }
}
