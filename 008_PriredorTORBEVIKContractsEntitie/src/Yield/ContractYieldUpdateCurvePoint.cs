/*
 * Change to one yield curve point, located by archive, park unit, season and sector ids plus
 * WindBin. It carries new wind speed and power values and the modifying user.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldUpdateCurvePoint
    {
        [DataMember]
        public Int32 CurveArchiveId { get; set; }

        [DataMember]
        public Int32 ParkUnitId { get; set; }

        [DataMember]
        public Int32 SeasonId { get; set; }

        [DataMember]
        public Int32 SectorId { get; set; }

        [DataMember]
        public Single WindBin { get; set; }

        /// <summary>
        /// Either modified value may be null, so an update can leave one of them unset.
        /// </summary>
        [DataMember]
        public Single? WindSpeedModified { get; set; }

        [DataMember]
        public Single? PowerModified { get; set; }

        [DataMember]
        public Int32 LastModifiedByUserId { get; set; }
    }
}
