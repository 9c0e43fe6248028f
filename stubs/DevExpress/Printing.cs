// Stand-in for DevExpress WPF printing (DevExpress.Xpf.Printing): a PrintableControlLink takes the rows a TableView shows,
// in its column order, and exports them (GridExport.cs) or lays them out as a FlowDocument, with the page header template
// above the table, which DocumentPreviewWindow shows, prints and exports.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;

namespace DevExpress.Xpf.Printing
{
    public class PageSettings
    {
        public bool Landscape { get; set; }
    }

    public class PrintingSystem
    {
        public PrintingSystem()
        {
            PageSettings = new PageSettings();
        }

        public PageSettings PageSettings { get; private set; }
        public int AutoFitToPagesWidth { get; set; }
        public bool ShowPrintStatusDialog { get; set; }
    }

    public class PrintableControlLink : IDisposable
    {
        private readonly TableView view;

        /// <summary>
        /// Accepts only a TableView, whereas the DevExpress link is built from any printable
        /// control; a null view throws ArgumentNullException here.
        /// </summary>
        public PrintableControlLink(TableView view)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            this.view = view;
            PrintingSystem = new PrintingSystem();
            PaperKind = PaperKind.Letter;
            Margins = new Margins(100, 100, 100, 100);
        }

        public PrintingSystem PrintingSystem { get; private set; }
        public PaperKind PaperKind { get; set; }
        public Margins Margins { get; set; }
        public DataTemplate PageHeaderTemplate { get; set; }
        public object PageHeaderData { get; set; }

        public bool Landscape
        {
            get { return PrintingSystem.PageSettings.Landscape; }
            set { PrintingSystem.PageSettings.Landscape = value; }
        }

        internal FlowDocument Document { get; private set; }

        /// <summary>Page size in hundredths of an inch (A4, or else Letter), turned for landscape.</summary>
        internal System.Windows.Size PageSize
        {
            get
            {
                System.Windows.Size size = PaperKind == PaperKind.A4 ? new System.Windows.Size(827, 1169) : new System.Windows.Size(850, 1100);
                return Landscape ? new System.Windows.Size(size.Height, size.Width) : size;
            }
        }

        /// <summary>Lays the rows out at once; the pages are built while shown, whatever buildPagesInBackground says.</summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            GridTable table = GridTable.From(view);
            const double dip = 0.96;
            FlowDocument document = new FlowDocument
            {
                PageWidth = PageSize.Width * dip,
                PageHeight = PageSize.Height * dip,
                PagePadding = new Thickness(Margins.Left * dip, Margins.Top * dip, Margins.Right * dip, Margins.Bottom * dip),
                ColumnWidth = double.PositiveInfinity,
                FontFamily = new FontFamily("Segoe UI"),
                FontSize = 11
            };
            if (PageHeaderTemplate != null)
                document.Blocks.Add(new BlockUIContainer(new ContentControl { ContentTemplate = PageHeaderTemplate, Content = PageHeaderData }));
            Table grid = new Table { CellSpacing = 0, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(0.5) };
            TableRowGroup rows = new TableRowGroup();
            grid.RowGroups.Add(rows);
            if (table.Headers != null)
                rows.Rows.Add(MakeRow(table.Headers, true));
            foreach (object[] row in table.Rows)
                rows.Rows.Add(MakeRow(row.Select(GridTable.Format), false));
            document.Blocks.Add(grid);
            Document = document;
        }

        private static TableRow MakeRow(IEnumerable<string> texts, bool header)
        {
            TableRow row = new TableRow();
            if (header)
            {
                row.FontWeight = FontWeights.Bold;
                row.Background = Brushes.Gainsboro;
            }
            foreach (string text in texts)
                row.Cells.Add(new TableCell(new Paragraph(new Run(text))) { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(0.5), Padding = new Thickness(3, 1, 3, 1) });
            return row;
        }

        public void ExportToCsv(string filePath)
        {
            GridExport.WriteCsv(GridTable.From(view), filePath);
        }

        public void ExportToHtml(string filePath)
        {
            GridExport.WriteHtml(GridTable.From(view), filePath);
        }

        public void ExportToXls(string filePath)
        {
            GridExport.WriteXls(GridTable.From(view), filePath, false);
        }

        public void ExportToXlsx(string filePath)
        {
            GridExport.WriteXls(GridTable.From(view), filePath, true);
        }

        public void ExportToPdf(string filePath)
        {
            Margins m = Margins;
            GridExport.WritePdf(GridTable.From(view), filePath, PageSize, new Thickness(m.Left, m.Top, m.Right, m.Bottom), view.PrintAutoWidth);
        }

        public void Dispose()
        {
            Document = null;
        }
    }

    public class LinkPreviewModel
    {
        public LinkPreviewModel(PrintableControlLink link)
        {
            Link = link;
        }

        public PrintableControlLink Link { get; private set; }
    }

    /// <summary>
    /// Gives only Print and Export buttons above a page-mode FlowDocumentReader, whereas the
    /// DevExpress preview window has a full toolbar of preview commands.
    /// </summary>
    public class DocumentPreviewWindow : Window
    {
        private readonly FlowDocumentReader reader = new FlowDocumentReader { ViewingMode = FlowDocumentReaderViewingMode.Page };

        public DocumentPreviewWindow()
        {
            Title = "Preview";
            Width = 900;
            Height = 700;
            Button print = new Button { Content = "Print", Margin = new Thickness(4), Padding = new Thickness(12, 2, 12, 2) };
            print.Click += (s, e) => reader.Print();
            Button export = new Button { Content = "Export", Margin = new Thickness(4), Padding = new Thickness(12, 2, 12, 2) };
            export.Click += (s, e) => Export();
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, Children = { print, export } };
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Top);
            panel.Children.Add(buttons);
            panel.Children.Add(reader);
            Content = panel;
            Loaded += (s, e) =>
            {
                if (Model == null)
                    return;
                if (Model.Link.Document == null)
                    Model.Link.CreateDocument(false);
                reader.Document = Model.Link.Document;
            };
        }

        public LinkPreviewModel Model { get; set; }

        private void Export()
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                DefaultExt = "pdf",
                Filter = "PDF (.pdf)|*.pdf|Excel (.xls)|*.xls|Excel X (.xlsx)|*.xlsx|Comma Separated Values (.csv)|*.csv|HTML (.html)|*.html"
            };
            if (Model == null || dialog.ShowDialog(this) != true)
                return;
            PrintableControlLink link = Model.Link;
            Action<string>[] writers = { link.ExportToPdf, link.ExportToXls, link.ExportToXlsx, link.ExportToCsv, link.ExportToHtml };
            writers[dialog.FilterIndex - 1](dialog.FileName);
        }
    }

    public static class PrintHelper
    {
        public static Window ShowPrintPreview(Window owner, PrintableControlLink link, string title)
        {
            DocumentPreviewWindow window = new DocumentPreviewWindow { Title = title, Model = new LinkPreviewModel(link) };
            if (owner != null && PresentationSource.FromVisual(owner) != null)
                window.Owner = owner;
            window.Show();
            return window;
        }
    }
}
