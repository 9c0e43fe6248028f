/*
 * Holds the application data as observable collections for binding: lists of schedules, turbines
 * and groups, plus six id-keyed maps that give each association in both directions. Its writes
 * share names with IDataAdaptor's but return no out ids. SubmitTurbine is asynchronous. Settings
 * is read by ValueToTemperatureConverter, and LoadSettings returns a Settings.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Priredor.NortaRex.Client.Common.Controls;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    public interface IMainModel
    {
        Task LoadData();

        ObservableCollection<DowntimeSchedule> DowntimeSchedules { get; set; }
        ObservableCollection<Turbine> Turbines { get; set; }
        ObservableCollection<Group> Groups { get; set; }
        /// <summary>
        /// Keys are entity ids. For example, GroupsByTurbine[5] holds the groups linked to turbine
        /// 5, and TurbinesByGroup holds the reverse direction.
        /// </summary>
        ObservableDictionary<int, ObservableCollection<Turbine>> TurbinesByDowntimeSchedule { get; set; }
        ObservableDictionary<int, ObservableCollection<Group>> GroupsByDowntimeSchedule { get; set; }
        ObservableDictionary<int, ObservableCollection<DowntimeSchedule>> DowntimeSchedulesByTurbine { get; set; }
        ObservableDictionary<int, ObservableCollection<Group>> GroupsByTurbine { get; set; }
        ObservableDictionary<int, ObservableCollection<DowntimeSchedule>> DowntimeSchedulesByGroup { get; set; }
        ObservableDictionary<int, ObservableCollection<Turbine>> TurbinesByGroup { get; set; }

        bool SubmitSchedule(DowntimeSchedule downtimeSchedule);
        bool DeleteDowntimeSchedule(int downtimeScheduleId);
        Task<bool> SubmitTurbine(Turbine turbine);
        bool SubmitGroup(Group group);
        bool DeleteGroup(int groupId);
        bool LinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId);
        bool UnlinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId);
        bool LinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId);
        bool UnlinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId);
        bool LinkGroupAndTurbine(int groupId, int turbineId);
        bool UnlinkGroupAndTurbine(int groupId, int turbineId);
        Settings Settings { get; set; }
        bool SubmitSettings(Settings updatedSettings);
        Settings LoadSettings();
    }
}
