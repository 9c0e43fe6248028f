/*
 * Named season bounded by MonthStart and MonthEnd, held as full DateTime values, with the last
 * modifying user and date. ContractYieldConfiguration lists seasons by Id.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldSeason
    {
        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public DateTime MonthStart { get; set; }

        [DataMember]
        public DateTime MonthEnd { get; set; }

        [DataMember]
        public Int32 LastModifiedByUserId { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }
    }
}
