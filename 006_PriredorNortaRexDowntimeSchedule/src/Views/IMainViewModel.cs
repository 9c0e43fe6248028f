/*
 * Exposes a bindable collection of tab items, the active one, and a command that shows settings.
 */
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.MVVM;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    public interface IMainViewModel : IBaseViewModelInterface
    {
        ObservableCollection<TabItem> TabItems { get; set; }
        TabItem ActiveItem { get; set; }
        IRelayCommand ShowSettingsCommand { get; set; }
    }
}
