/*
 * Shows a modal preview of a grid view as an A4 report, with a page header rendered from this
 * window's ExportHeaderTemplate resource. MakeTableViewPreview is called on an instance because
 * the template is looked up through FindResource. The link is disposed only after the preview
 * window closes, since ShowDialog blocks inside the using block.
 */
using DevExpress.Xpf.Printing;
using System;
using System.Windows;
using System.Windows.Controls;
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ExportingDialog
{
    /// <summary>
    /// Interaction logic for ReportHeaderView.xaml
    /// </summary>
    public partial class ReportHeaderView : Window
    {
        public ReportHeaderView()
        {
            InitializeComponent();
        }

        public void MakeTableViewPreview(DevExpress.Xpf.Grid.TableView selectedTableView, ReportHeader reportHeader, bool landscape = true)
        {
            // These settings change the caller's view and remain after the preview closes.
            selectedTableView.PrintAutoWidth = true;
            selectedTableView.PrintColumnHeaders = true;
            using (PrintableControlLink link = new PrintableControlLink(selectedTableView))
            {

                link.PaperKind = System.Drawing.Printing.PaperKind.A4;
                link.Landscape = landscape;
                // System.Drawing margins are in hundredths of an inch, so 20 gives 0.2 inch on
                // each side.
                link.Margins = new System.Drawing.Printing.Margins(20, 20, 20, 20);
                
                // FindResource throws if the key cannot be found.
                link.PageHeaderTemplate = (DataTemplate)FindResource("ExportHeaderTemplate");


                if (reportHeader != null)
                {
                    link.PageHeaderData = reportHeader;
                }
                else
                {
                    // A null header is replaced by a placeholder carrying that message, so the
                    // template still has data to bind to and the page shows why no header was
                    // given.
                    reportHeader = new ReportHeader("Report header is null", "", "", DateTime.Now, null, "", "", null);
                    link.PageHeaderData = reportHeader;
                }

                DevExpress.Xpf.Printing.DocumentPreviewWindow window = new DocumentPreviewWindow();
                window.Owner = Application.Current.MainWindow;
                window.Model = new LinkPreviewModel(link);
                link.PrintingSystem.PageSettings.Landscape = landscape;
                // Builds all pages synchronously before the modal preview opens.
                link.CreateDocument(false);
                link.PrintingSystem.AutoFitToPagesWidth = 1;
                link.PrintingSystem.ShowPrintStatusDialog = true;
                window.ShowDialog();

            }
        }
    }
}
