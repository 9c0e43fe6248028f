/*
 * Code-behind for the progress dialog window, which only loads its XAML layout.
 */
using System.Windows;
using LicenseManager.Client.Commons.Localization;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.Client.Common.Themes;

namespace LicenseManager.FTPSClient.ProgressDialog
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : DialogWindow
    {
        public ProgressView()
        {
            InitializeComponent();
        }
    }
}
