// Stand-in for DevExpress WPF printing exports: writes a grid's column headers and rows as csv and html (by hand),
// xls and xlsx (NPOI) and pdf (PDFsharp, with the Segoe WP fonts that ship with it, so no system font is needed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DevExpress.Xpf.Grid;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.WPFonts;

namespace DevExpress.Xpf.Printing
{
    /// <summary>What a grid view shows: the column headers (null when not printed) and the row values.</summary>
    internal sealed class GridTable
    {
        public string[] Headers;
        public List<object[]> Rows;

        public static GridTable From(TableView view)
        {
            IList<GridColumn> columns = view.VisibleColumns;
            return new GridTable
            {
                Headers = view.PrintColumnHeaders ? columns.Select(c => Convert.ToString(c.Header ?? c.FieldName, CultureInfo.CurrentCulture)).ToArray() : null,
                Rows = view.VisibleRows.Select(row => columns.Select(c => TableView.GetValue(row, c.FieldName)).ToArray()).ToList()
            };
        }

        public static string Format(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        public IEnumerable<string[]> TextRows
        {
            get { return Rows.Select(row => row.Select(Format).ToArray()); }
        }

        public int ColumnCount
        {
            get { return Headers != null ? Headers.Length : Rows.Select(r => r.Length).DefaultIfEmpty(0).Max(); }
        }
    }

    internal static class GridExport
    {
        public static void WriteCsv(GridTable table, string path)
        {
            StringBuilder text = new StringBuilder();
            IEnumerable<string[]> lines = table.TextRows;
            if (table.Headers != null)
                lines = new[] { table.Headers }.Concat(lines);
            foreach (string[] line in lines)
                text.Append(string.Join(",", line.Select(CsvField))).Append("\r\n");
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(true));
        }

        private static string CsvField(string field)
        {
            return field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        public static void WriteHtml(GridTable table, string path)
        {
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\r\n<html>\r\n<head><meta charset=\"utf-8\"><title>Grid Document</title></head>\r\n<body>\r\n<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\">\r\n");
            if (table.Headers != null)
                html.Append("<tr>").Append(string.Concat(table.Headers.Select(h => "<th>" + WebUtility.HtmlEncode(h) + "</th>"))).Append("</tr>\r\n");
            foreach (string[] row in table.TextRows)
                html.Append("<tr>").Append(string.Concat(row.Select(v => "<td>" + WebUtility.HtmlEncode(v) + "</td>"))).Append("</tr>\r\n");
            html.Append("</table>\r\n</body>\r\n</html>\r\n");
            File.WriteAllText(path, html.ToString(), new UTF8Encoding(false));
        }

        public static void WriteXls(GridTable table, string path, bool xlsx)
        {
            IWorkbook workbook = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            ICellStyle headerStyle = workbook.CreateCellStyle();
            IFont bold = workbook.CreateFont();
            bold.IsBold = true;
            headerStyle.SetFont(bold);
            ICellStyle dateStyle = workbook.CreateCellStyle();
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm:ss");
            int rowIndex = 0;
            int columnCount = table.ColumnCount;
            int[] widths = new int[columnCount];
            if (table.Headers != null)
            {
                IRow header = sheet.CreateRow(rowIndex++);
                for (int i = 0; i < table.Headers.Length; i++)
                {
                    ICell cell = header.CreateCell(i);
                    cell.SetCellValue(table.Headers[i]);
                    cell.CellStyle = headerStyle;
                    widths[i] = table.Headers[i].Length;
                }
            }
            foreach (object[] values in table.Rows)
            {
                IRow row = sheet.CreateRow(rowIndex++);
                for (int i = 0; i < values.Length; i++)
                {
                    ICell cell = row.CreateCell(i);
                    object value = values[i];
                    if (value is DateTime)
                    {
                        cell.SetCellValue((DateTime)value);
                        cell.CellStyle = dateStyle;
                    }
                    else if (value is bool)
                        cell.SetCellValue((bool)value);
                    else if (value is byte || value is short || value is int || value is long || value is float || value is double || value is decimal)
                        cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    else if (value != null)
                        cell.SetCellValue(GridTable.Format(value));
                    widths[i] = Math.Max(widths[i], value is DateTime ? 19 : GridTable.Format(value).Length);
                }
            }
            for (int i = 0; i < columnCount; i++)
                sheet.SetColumnWidth(i, Math.Min(255, widths[i] + 2) * 256);
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                workbook.Write(stream);
        }

        /// <summary>Writes the table over as many pages as it needs, repeating the headers on each page.</summary>
        /// <param name="pageSize">Page size in hundredths of an inch.</param>
        /// <param name="margins">Margins in hundredths of an inch.</param>
        /// <param name="autoWidth">True to spread the columns over the page width.</param>
        public static void WritePdf(GridTable table, string path, System.Windows.Size pageSize, System.Windows.Thickness margins, bool autoWidth)
        {
            SegoeFontResolver.Register();
            const double points = 0.72;
            const double padding = 3;
            // Every cell is drawn in 8-point Segoe WP text, bold for headers, inside gray-bordered
            // boxes. DevExpress's own PDF export instead reproduces the grid's printed appearance,
            // with that appearance's fonts and colors.
            XFont font = new XFont(SegoeFontResolver.Family, 8, XFontStyleEx.Regular);
            XFont headerFont = new XFont(SegoeFontResolver.Family, 8, XFontStyleEx.Bold);
            XPen pen = new XPen(XColors.Gray, 0.5);
            double left = margins.Left * points, top = margins.Top * points;
            double available = pageSize.Width * points - left - margins.Right * points;
            double bottom = pageSize.Height * points - margins.Bottom * points;
            List<string[]> rows = table.TextRows.ToList();
            int columnCount = table.ColumnCount;

            using (PdfDocument document = new PdfDocument())
            {
                PdfPage page = NewPage(document, pageSize, points);
                XGraphics gfx = XGraphics.FromPdfPage(page);
                double[] widths = new double[columnCount];
                for (int i = 0; i < columnCount; i++)
                {
                    if (table.Headers != null)
                        widths[i] = gfx.MeasureString(table.Headers[i], headerFont).Width;
                    foreach (string[] row in rows)
                        widths[i] = Math.Max(widths[i], gfx.MeasureString(row[i], font).Width);
                    widths[i] += 2 * padding;
                }
                double total = widths.Sum();
                if (total > 0 && (autoWidth || total > available))
                    widths = widths.Select(w => w * available / total).ToArray();
                double rowHeight = font.GetHeight() + 2 * padding;
                double y = top;

                Action<string[], XFont> drawRow = (cells, rowFont) =>
                {
                    double x = left;
                    for (int i = 0; i < columnCount; i++)
                    {
                        XRect cell = new XRect(x, y, widths[i], rowHeight);
                        gfx.DrawRectangle(pen, cell);
                        gfx.Save();
                        gfx.IntersectClip(cell);
                        gfx.DrawString(cells[i], rowFont, XBrushes.Black, new XRect(x + padding, y + padding, widths[i] - 2 * padding, rowHeight - 2 * padding), XStringFormats.TopLeft);
                        gfx.Restore();
                        x += widths[i];
                    }
                    y += rowHeight;
                };

                if (table.Headers != null)
                    drawRow(table.Headers, headerFont);
                foreach (string[] row in rows)
                {
                    if (y + rowHeight > bottom)
                    {
                        gfx.Dispose();
                        page = NewPage(document, pageSize, points);
                        gfx = XGraphics.FromPdfPage(page);
                        y = top;
                        if (table.Headers != null)
                            drawRow(table.Headers, headerFont);
                    }
                    drawRow(row, font);
                }
                gfx.Dispose();
                document.Save(path);
            }
        }

        private static PdfPage NewPage(PdfDocument document, System.Windows.Size pageSize, double points)
        {
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(pageSize.Width * points);
            page.Height = XUnit.FromPoint(pageSize.Height * points);
            return page;
        }

        /// <summary>Resolves every font to the Segoe WP faces that ship with PDFsharp.</summary>
        private sealed class SegoeFontResolver : IFontResolver
        {
            public const string Family = "Segoe WP";
            private static readonly object Gate = new object();

            public static void Register()
            {
                lock (Gate)
                {
                    if (GlobalFontSettings.FontResolver == null)
                        GlobalFontSettings.FontResolver = new SegoeFontResolver();
                }
            }

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(isBold ? "SegoeWPBold" : "SegoeWP", false, isItalic);
            }

            public byte[] GetFont(string faceName)
            {
                return faceName == "SegoeWPBold" ? FontDataHelper.SegoeWPBold : FontDataHelper.SegoeWP;
            }
        }
    }
}
