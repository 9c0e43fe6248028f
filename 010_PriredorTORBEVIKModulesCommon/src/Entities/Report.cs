/*
 * Holds a report as an Id and an ordered list of columns. Each column has a description, a format,
 * a list of header strings and a typed list of data values. Columns are nested types so that the
 * non-generic base can sit in one list while each column keeps its own element type. The report
 * translator reads Data through a cast to ReportColumn<T>.
 */
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public class Report
    {
        public Report(int id)
        {
            Id = id;
            // The column list is created here, so AddColumn works as soon as the report exists.
            Columns = new List<BaseReportColumn>();
        }

        public int Id { get; private set; }

        public List<BaseReportColumn> Columns { get; private set; }

        public void AddColumn(BaseReportColumn column)
        {
            Columns.Add(column);
        }

        public abstract class BaseReportColumn
        {
            /// <summary>
            /// Falls back to the texts "No description" and "No format". The Headers list is still
            /// created by the chained constructor.
            /// </summary>
            public BaseReportColumn() : this("No description", "No format")
            {
            }

            public BaseReportColumn(string description, string format)
            {
                Format = format;
                Description = description;
                Headers = new List<string>();
            }

            public List<string> Headers { get; private set; }

            public string Description { get; private set; }

            public string Format { get; private set; }

            public void AddHeader(string header)
            {
                Headers.Add(header);
            }
        }

        /// <summary>
        /// Adds typed values to the base column. The element type is usually int?, float?, DateTime
        /// or string, which are the types the report translator handles.
        /// </summary>
        public class ReportColumn<T> : BaseReportColumn
        {
            public ReportColumn()
            {
                Data = new List<T>();
            }

            public ReportColumn(string description, string format) : base(description, format)
            {
                // Both constructors create the Data list. The AddData methods depend on it.
                Data = new List<T>();
            }

            public List<T> Data { get; private set; }

            public void AddData(T data)
            {
                Data.Add(data);
            }

            /// <summary>
            /// Appends all the given values after any existing ones and keeps their order.
            /// </summary>
            public void AddData(List<T> data)
            {
                Data.AddRange(data);
            }
        }
    }
}
