/*
 * Converts reports between the service contract form and the local Report entity, one column at a
 * time. Import walks the contract columns and picks the element type from each column's exact
 * runtime type. It then builds a typed local column holding the same data and headers. Export does
 * the same in the other direction and fills new contract lists. Only int?, float?, DateTime and
 * string columns are handled; any other type aborts the whole translation with an
 * ArgumentException. Columns keep their order because each one is appended as it is read.
 */
using System;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.EntityTranslators
{
    public class ReportTranslator : EntityMapperTranslator<ContractReport, Report>
    {
        /// <summary>
        /// Builds a new Report with the contract's Id and appends one local column per contract
        /// column.
        /// </summary>
        protected override Report TranslateToImport(IEntityTranslatorService service, ContractReport value, object[] param)
        {
            Report report = new Report(value.Id);

            foreach (ContractBaseReportColumn column in value.Columns)
            {
                // The check uses exact type equality, not IsAssignableFrom, so a subclass of a
                // supported column type matches no branch and reaches the exception.
                if (column.GetType() == typeof(ContractReportColumn<int?>))
                {
                    report.AddColumn(CreateColumn<int?>(column));
                }
                else if (column.GetType() == typeof(ContractReportColumn<float?>))
                {
                    report.AddColumn(CreateColumn<float?>(column));
                }
                else if (column.GetType() == typeof(ContractReportColumn<DateTime>))
                {
                    report.AddColumn(CreateColumn<DateTime>(column));
                }
                else if (column.GetType() == typeof(ContractReportColumn<string>))
                {
                    report.AddColumn(CreateColumn<string>(column));
                }
                else
                {
                    // The exception ends the translation, so the partly filled report with the
                    // columns added so far is never returned.
                    throw new ArgumentException("Type not supported :" + column.GetType()?.ToString());
                }
            }

            return report;
        }

        protected override ContractReport TranslateToExport(IEntityTranslatorService service, Report value)
        {
            // The Columns list is created here so the loop below can append to it; the Id is
            // copied unchanged.
            ContractReport contractReport = new ContractReport {Columns = new System.Collections.Generic.List<ContractBaseReportColumn>(), Id=value.Id };

            foreach (Report.BaseReportColumn column in value.Columns)
            {
                // This uses the same exact-type dispatch as import, so a column type must be
                // listed in both methods to round-trip.
                if (column.GetType() == typeof(Report.ReportColumn<int?>))
                {
                    contractReport.Columns.Add(CreateContractColumn<int?>(column));
                }
                else if (column.GetType() == typeof(Report.ReportColumn<float?>))
                {
                    contractReport.Columns.Add(CreateContractColumn<float?>(column));
                }
                else if (column.GetType() == typeof(Report.ReportColumn<DateTime>))
                {
                    contractReport.Columns.Add(CreateContractColumn<DateTime>(column));
                }
                else if (column.GetType() == typeof(Report.ReportColumn<string>))
                {
                    contractReport.Columns.Add(CreateContractColumn<string>(column));
                }
                else
                {
                    throw new ArgumentException("Type not supported :" + column.GetType()?.ToString());
                }
            }

            return contractReport;
        }

        /// <summary>
        /// The cast to ContractReportColumn&lt;T&gt; succeeds because the caller chose T from the
        /// column's exact runtime type. For example, a ContractReportColumn&lt;float?&gt; is always
        /// read with T = float?.
        /// </summary>
        private static Report.ReportColumn<T> CreateColumn<T>(ContractBaseReportColumn contractColumn)
        {
            Report.ReportColumn<T> column = new Report.ReportColumn<T>(contractColumn.Description, contractColumn.Format);

            // A null Data list on the contract column leaves the local column with its empty list
            // instead of failing; headers are still copied.
            if (((ContractReportColumn<T>)contractColumn).Data != null)
            {
                foreach (T item in ((ContractReportColumn<T>)contractColumn).Data)
                {
                    column.AddData(item);
                }
            }
            
            foreach (string header in contractColumn.Headers)
            {
                column.AddHeader(header);
            }

            return column;
        }

        /// <summary>
        /// New Data and Headers lists are created so the contract column holds copies of the
        /// entity's values and does not share its lists.
        /// </summary>
        private static ContractReportColumn<T> CreateContractColumn<T>(Report.BaseReportColumn column)
        {
            ContractReportColumn<T> contractReportColumn = new ContractReportColumn<T>
            {
                Data = new System.Collections.Generic.List<T>(),
                Description = column.Description,
                Format = column.Format,
                Headers = new System.Collections.Generic.List<string>()
            };

            contractReportColumn.Headers.AddRange(column.Headers);
            // The cast back to ReportColumn<T> relies on the caller having matched T to the
            // column's exact runtime type.
            foreach (T data in ((Report.ReportColumn<T>)column).Data)
            {
                contractReportColumn.Data.Add(data);
            }
           
            return contractReportColumn;
        }
    }
}
