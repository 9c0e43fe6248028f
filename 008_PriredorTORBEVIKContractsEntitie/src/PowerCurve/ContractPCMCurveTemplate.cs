/*
 * Data contract for a curve template. It nests one object for each concern: production value type,
 * wind speed, wind direction, correction, reference curve, free stream, rain and ice exclusion,
 * and wind sector groups. Flat flags, binning values and audit fields sit alongside these. The
 * nested members are reference types, so any of them may be null if not sent.
 */
using System;
using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
    public class ContractPCMCurveTemplate
    {
        /// <summary>
        /// Nullable, so a template can be sent without an id.
        /// </summary>
        [DataMember]
        public Int32? Id { get; set; }

        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public Boolean Locked { get; set; }

        [DataMember]
        public Boolean StemData { get; set; }

        [DataMember]
        public Int32? ReportProfileId { get; set; }

        [DataMember]
        public ContractPCMProductionSelection ProductionSelection { get; set; }

        [DataMember]
        public ContractPCMWindSpeedSelection WindSpeedSelection { get; set; }

        [DataMember]
        public ContractPCMWindDirectionSelection WindDirectionSelection { get; set; }

        [DataMember]
        public ContractPCMCorrectionSelection CorrectionSelection { get; set; }

        [DataMember]
        public ContractPCMReferenceCurveSelection ReferenceCurveSelection { get; set; }

        [DataMember]
        public ContractPCMFreeStream FreeStream { get; set; }

        /// <summary>
        /// Rain and ice exclusion both use ContractPCMMeteorologicalDataFilter, each with its own
        /// flag and optional park unit.
        /// </summary>
        [DataMember]
        public ContractPCMMeteorologicalDataFilter ExcludeRainyPeriods { get; set; }

        [DataMember]
        public ContractPCMMeteorologicalDataFilter ExcludeIcyPeriods { get; set; }

        [DataMember]
        public Boolean ExludePowerRegulation { get; set; }

        [DataMember]
        public Boolean IncludeGeneratorCutOut { get; set; }

        [DataMember]
        public Boolean IncludeFailureFree { get; set; }

        /// <summary>
        /// Plain integer that defaults to 0 when not sent.
        /// </summary>
        [DataMember]
        public Int32 MinimumDataPerBin { get; set; }

        [DataMember]
        public ContractPCMWindSectorGroupSelection WindSectorGroupSelection { get; set; }

        [DataMember]
        public Boolean ShowWeibull { get; set; }

        /// <summary>
        /// Single, so the value may be fractional, such as 0.5.
        /// </summary>
        [DataMember]
        public Single WindSpeedBins { get; set; }

        [DataMember]
        public Int32 LastModifiedByUserId { get; set; }

        [DataMember]
        public DateTime CreatedDateTimeStamp { get; set; }

        [DataMember]
        public DateTime LastModifiedDateTimeStamp { get; set; }
    }
}
