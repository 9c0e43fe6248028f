using System;

using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;


namespace Priredor.TORBEVIK.Modules.LoadAndPower.EntityTranslators
{
    /// <summary>
    /// Entity Translator for Entity <see cref="LAPConfigurationLog"></see> and Contract Entity <see cref="ContractLaPMConfigurationLog"></see>
    /// </summary>
    public class LAPConfigurationLogTranslator : EntityMapperTranslator<LAPConfigurationLog, ContractLaPMConfigurationLog>
    {
        /// <summary>
        /// Translate from Entity to Contract Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <param name="param">no impact.</param>
        /// <returns>Returns the ContractLaPMConfigurationLog.</returns>
        protected override ContractLaPMConfigurationLog TranslateToImport(IEntityTranslatorService service, LAPConfigurationLog value, params object[] param)
        {
            // Only the contract-to-entity direction is implemented; calling this direction throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Translate from Contract Entity to Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <returns>Returns LAPConfigurationLog.</returns>
        protected override LAPConfigurationLog TranslateToExport(IEntityTranslatorService service, ContractLaPMConfigurationLog value)
        {
            // The user and the park unit are translated through the service, so the translators
            // registered for those types decide how they are mapped.
            IUser user = service.Translate<IUser>(value.User);
            IParkUnit parkUnit = service.Translate<IParkUnit>(value.ParkUnit);
            LAPConfigurationLog configurationLog = new LAPConfigurationLog(value.Id, value.TimeStamp, user, parkUnit, (LAPSourceType)value.Source);
            // Sectors are appended in contract order. A null LaPMSectors list would throw here.
            foreach (ContractLaPMSector sector in value.LaPMSectors)
                configurationLog.AddSector(service.Translate<LAPSector>(sector));
            return configurationLog;
        }
    }

}
