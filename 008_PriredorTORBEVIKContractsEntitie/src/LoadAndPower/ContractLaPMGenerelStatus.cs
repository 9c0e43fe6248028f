using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.LoadAndPower
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the generel configuration status for a load and power calculation.
    /// </summary>
    [DataContract]
    public class ContractLaPMGenerelStatus
    {
        [DataMember] public int TurbinesTotal { get; set; }

        [DataMember] public int TurbinesConfigured { get; set; }

        [DataMember] public int TurbinesNotConfigured { get; set; }

        [DataMember] public ContractLaPMMonitoringStatusType MonitoringStatus { get; set; }

        [DataMember] public ContractLaPMNotificationStatusType NotificationStatus { get; set; }
    }
}
