/*
 * Offers a static entry point for print previews of a DevExpress grid TableView. It hands the
 * view, the report header and the page orientation, landscape by default, to a new
 * ReportHeaderView, which builds the preview.
 */
using System.Windows;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.ExportingDialog;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Properties;
using DevExpress.Xpf.Grid;

namespace Priredor.TORBEVIK.Modules.Common.Helpers
{
    public class ExportHelper
    {
        /// <summary>
        /// This Method is used to create a Preview for a specific TableView
        /// </summary>
        /// <param name="selectedTableView"></param>
        public static void MakeTableViewPreview(TableView selectedTableView, ReportHeader reportHeader, bool landscape = true)
        {
            var reportHeaderView = new ReportHeaderView();
            reportHeaderView.MakeTableViewPreview(selectedTableView, reportHeader, landscape);
        }
    }//class
}//ns
