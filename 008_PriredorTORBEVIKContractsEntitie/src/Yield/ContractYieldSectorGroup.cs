/*
 * Named group of yield sectors held as a nested list, with audit fields.
 * ContractYieldParkUnitConfiguration points to a group through YieldSectorGroupId.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldSectorGroup
    {
        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public List<ContractYieldSector> YieldSectors { get; set; }

        [DataMember]
        public Int32 LastModifiedByUserId { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }
    }
}
