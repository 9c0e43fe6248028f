using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.LoadAndPower
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the load and power calculation 
    /// notification user. Notifications know whether a user have been configured too receive one of the notification types, 
    /// but not to which address the notification were sent to. 
    /// </summary>
    [DataContract]
    public class ContractLaPMNotificationUser
    {
        [DataMember] public ContractUser User { get; set; }

        [DataMember] public bool SMSUsed { get; set; }

        [DataMember] public bool EmailUsed { get; set; }

        [DataMember] public bool QSLUsed { get; set; }
    }
}
