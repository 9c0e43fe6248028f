using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that describes Normalisation methods for selection.
    /// </summary>
    [DataContract]
    public enum ContractNormalisationMethod
    {
        [EnumMember] Recommended = 1,

        [EnumMember] NormalizePower = 2,

        [EnumMember] NormalizeWindSpeed = 3,

        [EnumMember] BasedOnProfile = 4
    }
}
