using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /**
     * The serialisation contract between the WCF server and it's clients that describes Reference curve type to pull Reference data.
     */
    [DataContract]
    public enum ContractPCMReferenceCurveTypes
    {
        [EnumMember]    UserDefined = 1,
        [EnumMember]    BasedOnYieldConfiguration = 2,
        [EnumMember]    BasedOnLoadPower = 3,
        [EnumMember]    BasedOnReportProfile = 4
    }
}
