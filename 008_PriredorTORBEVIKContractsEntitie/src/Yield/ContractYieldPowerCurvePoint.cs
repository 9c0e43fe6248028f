/*
 * One yield curve point at a WindBin. It keeps measured, interpolated and modified values side by
 * side, all nullable, and power also has a referenced value. It also carries bins, sign-off,
 * median and mode, and audit data.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldPowerCurvePoint
    {
        /// <summary>
        /// The only non-nullable Single here. ContractYieldUpdateCurvePoint also carries a WindBin
        /// alongside its curve keys.
        /// </summary>
        [DataMember]
        public Single WindBin { get; set; }

        [DataMember]
        public Single? WindSpeed { get; set; }

        [DataMember]
        public Single? WindSpeedInterpolated { get; set; }

        [DataMember]
        public Single? WindSpeedModified { get; set; }

        [DataMember]
        public Single? Power { get; set; }

        [DataMember]
        public Single? PowerInterpolated { get; set; }

        [DataMember]
        public Single? PowerReferenced { get; set; }

        [DataMember]
        public Single? PowerModified { get; set; }

        [DataMember]
        public Int32? Bins { get; set; }

        [DataMember]
        public Boolean SignedOff { get; set; }

        [DataMember]
        public Single? WindSpeedMedian { get; set; }

        [DataMember]
        public Single? WindSpeedMode { get; set; }

        /// <summary>
        /// Nullable here, unlike the non-nullable user id on ContractYieldPowerCurve.
        /// </summary>
        [DataMember]
        public Int32? LastModifiedByUserId { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }
    }
}
