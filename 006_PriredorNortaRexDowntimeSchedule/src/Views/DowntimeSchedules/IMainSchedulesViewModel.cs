/*
 * Contract for the main downtime-schedule screen. It exposes the schedule, turbine and group
 * collections for binding and an active schedule as the current selection. Its commands select,
 * show, edit and delete schedules and link or unlink turbines and groups. Parent ties it to
 * MainViewModel.
 */
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules
{
    public interface IMainSchedulesViewModel : IBaseViewModelInterface
    {
        ObservableCollection<DowntimeSchedule> DowntimeSchedules { get; set; }

        ObservableCollection<Turbine> Turbines { get; set; }

        ObservableCollection<Group> Groups { get; set; }

        /// <summary>
        /// The current selection, kept apart from the collection so views can bind to it.
        /// </summary>
        DowntimeSchedule ActiveDowntimeSchedule { get; set; }

        IRelayCommand SetActiveDowntimeScheduleCommand { get; set; }

        IRelayCommand ShowDowntimeScheduleViewCommand { get; set; }

        IRelayCommand EditDowntimeScheduleCommand { get; set; }

        IRelayCommand DeleteDowntimeScheduleCommand { get; set; }

        IRelayCommand AddTurbinesToDowntimeScheduleCommand { get; set; }

        IRelayCommand RemoveTurbineFromDowntimeScheduleCommand { get; set; }

        IRelayCommand AddGroupsToDowntimeScheduleCommand { get; set; }

        IRelayCommand RemoveGroupFromDowntimeScheduleCommand { get; set; }

        Settings Settings { get; set; }

        /// <summary>
        /// Has a setter, so the owner can be assigned after construction.
        /// </summary>
        MainViewModel Parent { get; set; }
    }
}
