/*
 * Maps report archives both ways between the service contract type and the client ReportArchive,
 * copying only Id and Title. The base class's CanTranslate decides which type pairs it handles.
 */
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.EntityTranslators
{
    public class ReportArchiveTranslator : EntityMapperTranslator<ContractReportArchive, ReportArchive>
    {
        /// <summary>
        /// Here import runs from the contract to the client, the opposite direction from the park
        /// unit and report profile translators.
        /// </summary>
        protected override ReportArchive TranslateToImport(IEntityTranslatorService service, ContractReportArchive value, object[] param)
        {
            return new ReportArchive(value.Id, value.Title);
        }

        protected override ContractReportArchive TranslateToExport(IEntityTranslatorService service, ReportArchive value)
        {
            return new ContractReportArchive()
            {
                Id = value.Id,
                Title = value.Title
            };
        }
    }
}
