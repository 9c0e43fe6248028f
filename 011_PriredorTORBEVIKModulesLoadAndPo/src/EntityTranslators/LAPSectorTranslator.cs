using System;

using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.EntityTranslators
{
    /// <summary>
    /// Entity Translator for Entity <see cref="LAPSector"></see> and Contract Entity <see cref="ContractLaPMSector"></see>
    /// </summary>
    public class LAPSectorTranslator : EntityMapperTranslator<LAPSector, ContractLaPMSector>
    {
        /// <summary>
        /// Translate from Entity to Contract Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <param name="param">no impact.</param>
        /// <returns>Returns the ContractLaPMSector.</returns>
        protected override ContractLaPMSector TranslateToImport(IEntityTranslatorService service, LAPSector value, params object[] param)
        {
            // This direction is not supported and throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Translate from Contract Entity to Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <returns>Returns LAPSector.</returns>
        protected override LAPSector TranslateToExport(IEntityTranslatorService service, ContractLaPMSector value)
        {
            // The high-wind mode comes before the low-wind mode in the constructor call, unlike
            // the order of the presentation properties; keep them matched by name.
            return new LAPSector(value.SectorId, value.StartAngle, value.EndAngle, value.Hysteresis, value.PartialLoadMode, value.FullLoadHighWindMode, value.FullLoadLowWindMode, value.FullLoadWindThreshold, value.SectorNumber);
        }
    }
}
