/*
 * The settings dialog that MainViewModel opens; the constructor loads its XAML layout.
 */
using Priredor.NortaRex.Client.Common.Themes;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    public partial class SettingsView : DialogWindow
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
