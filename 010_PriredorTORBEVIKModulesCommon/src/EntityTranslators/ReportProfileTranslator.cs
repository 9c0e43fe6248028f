/*
 * Builds client ReportProfile objects from the service contract's report profile, copying Id,
 * Title and Description. Turning a profile back into the contract form throws
 * NotSupportedException.
 */
using System;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.EntityTranslators
{
    public class ReportProfileTranslator : EntityMapperTranslator<IReportProfile, ContractReportProfile>
    {
        public override bool CanTranslate(System.Type targetType, System.Type sourceType)
        {
            // Answers true for any target compatible with IReportProfile, whatever the source
            // type; other targets are left to the base class.
            if (typeof(IReportProfile).IsAssignableFrom(targetType))
            {
                return true;
            }

            return base.CanTranslate(targetType, sourceType);
        }

        protected override ContractReportProfile TranslateToImport(IEntityTranslatorService service, IReportProfile value, object[] param)
        {
            throw new NotSupportedException();
        }

        protected override IReportProfile TranslateToExport(IEntityTranslatorService service, ContractReportProfile value)
        {
            return new ReportProfile(value.Id, value.Title, value.Description);
        }
    }
}
