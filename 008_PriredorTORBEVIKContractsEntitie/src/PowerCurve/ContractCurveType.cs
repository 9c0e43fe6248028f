using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that describes curve type for manage internal source data.
    /// </summary>
    [DataContract]
    public enum ContractCurveType
    {
        [EnumMember] PowerCurve = 1,

        [EnumMember] ScatterCurve = 2,

        [EnumMember] WindCurve = 3,

        [EnumMember] ReferenceCurve = 4
    }
}
