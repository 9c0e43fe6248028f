/*
 * Closable view model contract around one DowntimeSchedule, with a unit flag and commands to
 * submit or cancel.
 */
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules
{
    public interface IDowntimeScheduleViewModel : IBaseViewModelInterface, IRequestClose
    {
        DowntimeSchedule DowntimeSchedule { get; set; }
        bool UseCelsius { get; set; }
        IRelayCommand SubmitScheduleCommand { get; set; }
        IRelayCommand CancelCommand { get; set; }
    }
}
