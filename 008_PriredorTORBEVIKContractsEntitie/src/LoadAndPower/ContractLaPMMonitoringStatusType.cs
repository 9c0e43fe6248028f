using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.LoadAndPower
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the load and power calculation monitoring status types.
    /// </summary>
    [DataContract]
    public enum ContractLaPMMonitoringStatusType
    {
        [EnumMember] NotConfigured = 1,

        [EnumMember] NotRunning = 2,

        [EnumMember] Running = 3
    }
}
