/*
 * DialogWindow code-behind; the constructor loads its XAML layout.
 */
using Priredor.NortaRex.Client.Common.Themes;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines
{
    public partial class AddTurbinesView : DialogWindow
    {
        public AddTurbinesView()
        {
            InitializeComponent();
        }
    }
}
