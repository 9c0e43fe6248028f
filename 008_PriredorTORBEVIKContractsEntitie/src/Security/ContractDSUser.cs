/*
 * User contract carrying user id, user name, full name and domain name, all as strings, including
 * the id.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Security
{
    [DataContract]
    public class ContractDSUser
    {
        [DataMember]
        public string UserID { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string DomainName { get; set; }
    }
}
