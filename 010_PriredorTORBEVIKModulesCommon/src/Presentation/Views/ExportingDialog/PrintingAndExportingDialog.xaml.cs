/*
 * Exports the grid view held in SelectedTableView to a file, or opens a print preview of it,
 * depending on which radio button is checked when OK is pressed. The buttons share one group, so
 * at most one branch of button1_Click runs. Each export branch asks for a path with a dialog from
 * PrepareExportDialog, wraps the view in a new PrintableControlLink, writes the chosen format and
 * closes. If the file dialog is cancelled, this window stays open so the user can choose again.
 */
using DevExpress.Xpf.Printing;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using System.Windows.Forms;

namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ExportingDialog
{
    /// <summary>
    /// Interaction logic for PrintAndExportDialog.xaml
    /// </summary>
    public partial class PrintingAndExportingDialog : Window
    {

        public PrintingAndExportingDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses the Windows Forms SaveFileDialog, so results are compared with
        /// System.Windows.Forms.DialogResult. With AddExtension on, a name typed without an
        /// extension gets defaultExt appended, for example "GridData" becomes "GridData.xls".
        /// </summary>
        private SaveFileDialog PrepareExportDialog(string filter, string defaultExt)
        {
            //prepare dialog
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = "GridData"; // Default file name
            dlg.AddExtension = true;
            dlg.Filter = filter; // Filter files by extension
            dlg.DefaultExt = defaultExt; // Default file extension

            return dlg;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and comparing it with true treats an indeterminate
            // state as unchecked.
            if (ExportToExcel.IsChecked == true)
            {
                SaveFileDialog dlgXls = PrepareExportDialog("Excel (.xls)|*.xls", ".xls");
                // Show save file dialog box
                if (dlgXls.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    PrintableControlLink link = new PrintableControlLink(SelectedTableView);
                    link.ExportToXls(dlgXls.FileName);
                  
                    this.Close();
                }
            }
            
            if (ExportToExcelX.IsChecked == true)
            {
                SaveFileDialog dlgXlsx = PrepareExportDialog("Excel X (.xlsx)|*.xlsx", ".xlsx");
                if (dlgXlsx.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    PrintableControlLink link = new PrintableControlLink(SelectedTableView);
                    link.ExportToXlsx(dlgXlsx.FileName);
                    this.Close();
                }
            }
            
            if (ExportToPDF.IsChecked == true)
            {
                SaveFileDialog dlgPdf = PrepareExportDialog("PDF (.pdf)|*.pdf", ".pdf");
                if (dlgPdf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    PrintableControlLink link = new PrintableControlLink(SelectedTableView);
                    link.ExportToPdf(dlgPdf.FileName);
                    this.Close();

                }
            }
            
            if (ExportToCSV.IsChecked == true)
            {
                SaveFileDialog dlgCsv = PrepareExportDialog("Comma Separated Values (.csv)|*.csv", ".csv");
                if (dlgCsv.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    PrintableControlLink link = new PrintableControlLink(SelectedTableView);
                    link.ExportToCsv(dlgCsv.FileName);
                    this.Close();

                }
            }
            
            if (ExportToHTML.IsChecked == true)
            {
                SaveFileDialog dlgHtml = PrepareExportDialog("HTML (.html)|*.html", ".html");
                if (dlgHtml.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    PrintableControlLink link = new PrintableControlLink(SelectedTableView);
                    link.ExportToHtml(dlgHtml.FileName);
                    this.Close();

                }
            }
            // These view settings are applied before the link is created so the document uses
            // them. They stay on the caller's view after the dialog closes, including the column
            // widths from BestFitColumns.
            if (MakePrintPreview.IsChecked == true)
            {
                SelectedTableView.BestFitColumns();
                SelectedTableView.PrintAutoWidth = true;
                SelectedTableView.PrintColumnHeaders = true;

                PrintableControlLink link = new PrintableControlLink(SelectedTableView);
                // The argument true builds the pages in the background while the preview opens.
                link.CreateDocument(true);
                this.Close();
                PrintHelper.ShowPrintPreview(
                    Owner,
                    link,
                    "Grid Document"
                );
                
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Must be set by the caller before OK is pressed, because every branch of button1_Click
        /// reads it.
        /// </summary>
        public TableView SelectedTableView { get; set; }

        private void MakePrintPreview_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
