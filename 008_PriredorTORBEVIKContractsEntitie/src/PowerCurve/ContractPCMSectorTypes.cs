using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that Describes the available types for sector selection.
    /// </summary>
    [DataContract]
    public enum ContractPCMSectorTypes
    {
        [EnumMember] AllSectors = 1,

        [EnumMember] BasedOnLoadAndPower = 2,

        [EnumMember] BasedOnYieldConfiguration = 3
    }
}
