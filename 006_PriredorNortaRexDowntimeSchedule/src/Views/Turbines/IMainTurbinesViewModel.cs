/*
 * Contract for the main turbines screen. It exposes turbines with an ActiveTurbine selection, plus
 * the schedule and group collections. Its commands edit a turbine and add it to or remove it from
 * schedules and groups.
 */
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines
{
    public interface IMainTurbinesViewModel : IBaseViewModelInterface
    {
        ObservableCollection<Turbine> Turbines { get; set; }

        Turbine ActiveTurbine { get; set; }

        ObservableCollection<DowntimeSchedule> DowntimeSchedules { get; set; }

        ObservableCollection<Group> Groups { get; set; }

        IRelayCommand SetActiveTurbineCommand { get; set; }

        /// <summary>
        /// No create or delete command is declared, so turbines can only be edited through this
        /// contract.
        /// </summary>
        IRelayCommand EditTurbineCommand { get; set; }

        IRelayCommand AddTurbineToDowntimeSchedulesCommand { get; set; }

        IRelayCommand RemoveTurbineFromDowntimeScheduleCommand { get; set; }

        IRelayCommand AddTurbineToGroupsCommand { get; set; }

        IRelayCommand RemoveTurbineFromGroupCommand { get; set; }

        MainViewModel Parent { get; set; }
    }
}
