/*
 * One generated yield power curve, keyed by archive, season, park unit and sector ids. It holds
 * its points and calculation data, bin and gap quality flags, a sign-off flag, optional median and
 * mode wind speeds, and audit fields.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldPowerCurve
    {
        [DataMember]
        public Int32 CurveArchiveId { get; set; }

        [DataMember]
        public Int32 SeasonId { get; set; }

        [DataMember]
        public Int32 ParkUnitId { get; set; }

        [DataMember]
        public DateTime GenerationTime { get; set; }

        [DataMember]
        public Int32 SectorId { get; set; }

        /// <summary>
        /// Stays null after deserialization if the sender omits it, so readers should not assume an
        /// empty list.
        /// </summary>
        [DataMember]
        public List<ContractYieldPowerCurvePoint> YieldPowerCurvePoints { get; set; }

        [DataMember]
        public ContractCalculationData CurveCalculationData { get; set; }

        [DataMember]
        public Boolean IsBinQualityOK { get; set; }

        [DataMember]
        public Boolean IsGapQualityOK { get; set; }

        [DataMember]
        public Boolean SignedOff { get; set; }

        /// <summary>
        /// Nullable, so a curve may carry no median or mode.
        /// </summary>
        [DataMember]
        public Single? WindSpeedMedian { get; set; }

        [DataMember]
        public Single? WindSpeedMode { get; set; }

        [DataMember]
        public Int32 LastModifiedByUserId { get; set; }

        [DataMember]
        public DateTime LastModifiedDateTimeStamp { get; set; }
    }
}
