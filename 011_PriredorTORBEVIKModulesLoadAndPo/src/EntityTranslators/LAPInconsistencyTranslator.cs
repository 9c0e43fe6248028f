using System;


using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.EntityTranslators
{
    /// <summary>
    /// Entity Translator for Entity <see cref="LAPInconsistency"></see> and Contract Entity <see cref="ContractLaPMInconsistency"></see>
    /// </summary>
    public class LAPInconsistencyTranslator : EntityMapperTranslator<LAPInconsistency, ContractLaPMInconsistency>
    {
        /// <summary>
        /// Translate from Entity to Contract Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <param name="param">no impact.</param>
        /// <returns>Returns the ContractLaPMInconsistency.</returns>
        protected override ContractLaPMInconsistency TranslateToImport(IEntityTranslatorService service, LAPInconsistency value, params object[] param)
        {
            // Only the contract-to-entity direction exists.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Translate from Contract Entity to Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <returns>Returns LAPInconsistency.</returns>
        protected override LAPInconsistency TranslateToExport(IEntityTranslatorService service, ContractLaPMInconsistency value)
        {
            // The turbine sector and the SCADA sector go through the same sector translator and
            // are kept in this order, turbine first.
            IParkUnit parkUnit = service.Translate<IParkUnit>(value.ParkUnit);
            LAPSector turbineSector = service.Translate<LAPSector>(value.LaPMTurbineSector);
            LAPSector scadaSector = service.Translate<LAPSector>(value.LaPMSCADASector);
            return new LAPInconsistency(parkUnit,turbineSector,scadaSector);
        }
    }
}
