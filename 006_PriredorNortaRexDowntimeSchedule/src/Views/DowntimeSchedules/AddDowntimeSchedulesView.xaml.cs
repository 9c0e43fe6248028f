/*
 * A DialogWindow whose constructor loads the layout defined in its XAML.
 */
using Priredor.NortaRex.Client.Common.Themes;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules
{
    public partial class AddDowntimeSchedulesView : DialogWindow
    {
        public AddDowntimeSchedulesView()
        {
            InitializeComponent();
        }
    }
}
