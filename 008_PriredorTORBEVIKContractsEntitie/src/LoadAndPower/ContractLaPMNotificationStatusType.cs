using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.LoadAndPower
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the load and power calculation notification type.
    /// </summary>
    [DataContract]
    public enum ContractLaPMNotificationStatusType
    {
        [EnumMember] NotConfigured = 1,

        [EnumMember] Configured = 2
    }
}
