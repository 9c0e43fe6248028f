/*
 * Carries a four-part version number (major, minor, release, build) as separate integers over WCF.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    [DataContract]
    public class ContractVersionRequired
    {
        [DataMember] public int Major { get; set; }
        [DataMember] public int Minor { get; set; }
        [DataMember] public int Release { get; set; }
        [DataMember] public int Build { get; set; }
    }
}
