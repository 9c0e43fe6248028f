/*
 * Contract for the main groups screen, the schedules screen with roles swapped. Groups are the
 * main list and ActiveGroup is the selection. Commands create, edit and delete groups and link or
 * unlink turbines and downtime schedules. Parent ties it to MainViewModel.
 */
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups
{
    public interface IMainGroupsViewModel : IBaseViewModelInterface
    {
        ObservableCollection<Group> Groups { get; set; }

        ObservableCollection<Turbine> Turbines { get; set; }

        ObservableCollection<DowntimeSchedule> DowntimeSchedules { get; set; }

        Group ActiveGroup { get; set; }

        IRelayCommand SetActiveGroupCommand { get; set; }

        /// <summary>
        /// Of the three main screen contracts, only this one declares a create command.
        /// </summary>
        IRelayCommand CreateGroupCommand { get; set; }

        IRelayCommand EditGroupCommand { get; set; }

        IRelayCommand DeleteGroupCommand { get; set; }

        IRelayCommand AddTurbinesToGroupCommand { get; set; }

        IRelayCommand RemoveTurbineFromGroupCommand { get; set; }

        IRelayCommand AddDowntimeSchedulesToGroupCommand { get; set; }

        IRelayCommand RemoveDowntimeScheduleFromGroupCommand { get; set; }

        MainViewModel Parent { get; set; }
    }
}
