/*
 * DialogWindow code-behind; the constructor only loads the XAML layout.
 */
using Priredor.NortaRex.Client.Common.Themes;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups
{
    public partial class AddGroupsView : DialogWindow
    {
        public AddGroupsView()
        {
            InitializeComponent();
        }
    }
}
