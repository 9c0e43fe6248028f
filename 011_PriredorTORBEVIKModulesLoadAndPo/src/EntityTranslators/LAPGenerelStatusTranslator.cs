using System;

using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.EntityTranslators
{
    /// <summary>
    /// Entity Translator for Entity <see cref="LAPGenerelStatus"></see> and Contract Entity <see cref="ContractLaPMGenerelStatus"></see>
    /// </summary>
    public class LAPGenerelStatusTranslator : EntityMapperTranslator<LAPGenerelStatus, ContractLaPMGenerelStatus>
    {
        /// <summary>
        /// Translate from Entity to Contract Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <param name="param">no impact.</param>
        /// <returns>Returns the ContractLaPMGenerelStatus.</returns>
        protected override ContractLaPMGenerelStatus TranslateToImport(IEntityTranslatorService service, LAPGenerelStatus value, params object[] param)
        {
            // This direction is not supported and throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Translate from Contract Entity to Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <returns>Returns LAPGenerelStatus.</returns>
        protected override LAPGenerelStatus TranslateToExport(IEntityTranslatorService service, ContractLaPMGenerelStatus value)
        {
            // The argument order is total, configured, not configured, then monitoring and
            // notification status; swapping two of the int arguments would compile without error.
            return new LAPGenerelStatus(value.TurbinesTotal, value.TurbinesConfigured, value.TurbinesNotConfigured, (MonitoringStatusType)value.MonitoringStatus, (NotificationStatusType)value.NotificationStatus);
        }
    }
}
