/*
 * Closable view model contract that holds a Settings object, with submit and cancel commands.
 */
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    public interface ISettingsViewModel : IBaseViewModelInterface, IRequestClose
    {
        Settings Settings { get; set; }
        IRelayCommand SubmitSettingsCommand { get; set; }
        IRelayCommand CancelCommand { get; set; }
    }
}
