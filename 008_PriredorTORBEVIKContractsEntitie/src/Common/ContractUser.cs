using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the user data.
    /// </summary>
    [DataContract]

    public class ContractUser
    {
        [DataMember]
        public int Id { get; set; }
        
        [DataMember]
        public string Initials { get; set; }
        
        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string SurName { get; set; }

        [DataMember]
        public string Organisation { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }
    }
}
