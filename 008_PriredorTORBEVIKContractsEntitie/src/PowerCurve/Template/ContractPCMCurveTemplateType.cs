using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve.Template
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that describes the available types for curve template selection.
    /// </summary>
    [DataContract]
    public enum ContractPCMCurveTemplateType
    {
        [EnumMember] UserDefined = 1,

        [EnumMember] BasedOnYieldConfiguration = 2,
        
        [EnumMember] BasedOnLoadAndPowerConfiguration = 3
    }
}
