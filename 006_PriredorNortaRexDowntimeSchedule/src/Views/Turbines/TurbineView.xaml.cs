/*
 * The turbine edit dialog's code-behind; the constructor loads its XAML layout.
 */
using Priredor.NortaRex.Client.Common.Themes;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines
{
    public partial class TurbineView : DialogWindow
    {
        public TurbineView()
        {
            InitializeComponent();
        }
    }
}
