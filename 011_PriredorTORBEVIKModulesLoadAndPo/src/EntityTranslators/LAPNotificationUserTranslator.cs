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
    /// Entity Translator for Entity <see cref="LAPNotificationUser"></see> and Contract Entity <see cref="ContractLaPMNotificationUser"></see>
    /// </summary>
    public class LAPNotificationUserTranslator : EntityMapperTranslator<LAPNotificationUser, ContractLaPMNotificationUser>
    {
        /// <summary>
        /// Translate from Entity to Contract Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <param name="param">no impact.</param>
        /// <returns>Returns the ContractLaPMNotificationUser.</returns>
        protected override ContractLaPMNotificationUser TranslateToImport(IEntityTranslatorService service, LAPNotificationUser value, params object[] param)
        {
            // This direction is not supported and throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Translate from Contract Entity to Entity.
        /// </summary>
        /// <param name="service">translator for converting other entities.</param>
        /// <param name="value">value.</param>
        /// <returns>Returns LAPNotificationUser.</returns>
        protected override LAPNotificationUser TranslateToExport(IEntityTranslatorService service, ContractLaPMNotificationUser value)
        {
            // The three flags are passed in SMS, email, QSL order, matching the constructor's
            // parameter order.
            return new LAPNotificationUser(service.Translate<IUser>(value.User),value.SMSUsed, value.EmailUsed, value.QSLUsed);
        }
    }
}
