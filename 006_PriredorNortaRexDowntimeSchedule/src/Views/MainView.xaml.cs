/*
 * Main window code-behind; the constructor loads the XAML layout.
 */
using Priredor.NortaRex.Client.Common.Themes;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    public partial class MainView : DialogWindow
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
