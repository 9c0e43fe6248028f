/*
 * Data contract for a yield configuration, in two regions. General holds the report profile and
 * curve template ids, arrays of season and park unit configuration ids, and schedule, lock and
 * audit fields. ConfigurationText holds binning, air density, inclusion and quality settings.
 * Seasons and park unit configurations are referenced by id, not nested.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldConfiguration
    {
        #region General
        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public Int32? ReportProfileId { get; set; }

        /// <summary>
        /// Nullable, so a configuration can be sent without a curve template.
        /// </summary>
        [DataMember]
        public Int32? CurveTemplateId { get; set; }

        [DataMember]
        public Int32[] YieldSeasonIds { get; set; }

        [DataMember]
        public Int32[] YieldParkUnitConfigurationIds { get; set; }

        [DataMember]
        public ContractYieldSchedule Schedule { get; set; }

        [DataMember]
        public Boolean Locked { get; set; }

        [DataMember]
        public Int32 LastModifiedByUserId { get; set; }

        [DataMember]
        public DateTime LastModifiedDateTimeStamp { get; set; }
        #endregion

        #region ConfigurationText
        [DataMember]
        public Int32 MinimumDataPerBin { get; set; }

        [DataMember]
        public Single WindSpeedBins { get; set; }

        /// <summary>
        /// Single here, while ContractPCMCorrectionSelection holds SiteAirDensity as decimal, so
        /// copying between them needs an explicit conversion.
        /// </summary>
        [DataMember]
        public Single SiteAirDensity { get; set; }

        [DataMember]
        public Single AirDensityTolerance { get; set; }

        /// <summary>
        /// These flags are worded as inclusions, whereas the curve template words power regulation
        /// as an exclusion.
        /// </summary>
        [DataMember]
        public Boolean IncludeRainyPeriods { get; set; }

        [DataMember]
        public Boolean IncludeIcyPeriods { get; set; }

        [DataMember]
        public Boolean IncludePowerRegulation { get; set; }

        [DataMember]
        public Boolean IncludeActivePower { get; set; }

        [DataMember]
        public Boolean IncludeGeneratorCutOut { get; set; }

        [DataMember]
        public Boolean IncludePeriodsWithFailure { get; set; }

        /// <summary>
        /// Plain integer code; this type defines none of its values.
        /// </summary>
        [DataMember]
        public Int32 ReportInterpolationRule { get; set; }

        [DataMember]
        public Boolean IncludeBinningRule { get; set; }

        [DataMember]
        public Int32 QualityThreshold { get; set; }

        #endregion
    }
}
