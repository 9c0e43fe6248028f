/*
 * Links one park unit to a yield sector group by id, with a lock flag and the last modifying user
 * and date. ContractYieldConfiguration refers to these through its Id.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldParkUnitConfiguration
    {
        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public Int32 ParkUnitId { get; set; }

        [DataMember]
        public Int32 YieldSectorGroupId { get; set; }

        [DataMember]
        public Boolean Locked { get; set; }

        [DataMember]
        public Int32 LastModifiedByUserId { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }
    }
}
