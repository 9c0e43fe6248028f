using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.LoadAndPower
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the detected inconsistencies between a turbines and grid control systems sector data.
    /// </summary>
    [DataContract]
    public class ContractLaPMInconsistency
    {
        [DataMember] public ContractParkUnit ParkUnit { get; set; }

        [DataMember] public ContractLaPMSector LaPMTurbineSector { get; set; }

        [DataMember] public ContractLaPMSector LaPMSCADASector { get; set; }
    }
}
