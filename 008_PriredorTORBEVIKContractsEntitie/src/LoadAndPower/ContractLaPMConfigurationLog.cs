using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.LoadAndPower
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the logged load and power calculation configuration data.
    /// </summary>
    [DataContract]
    public class ContractLaPMConfigurationLog
    {
        [DataMember] public int Id { get; set; }

        [DataMember] public DateTime TimeStamp { get; set; }

        [DataMember] public ContractParkUnit ParkUnit { get; set; }

        [DataMember] public ContractUser User { get; set; }

        [DataMember] public ContractSourceType Source { get; set; }

        [DataMember] public List<ContractLaPMSector> LaPMSectors { get; set; }
    }
}
