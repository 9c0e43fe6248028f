/*
 * Exposes the loaded data as lists of entities plus three id-to-id maps for the schedule–turbine,
 * schedule–group and group–turbine links, and expresses the writes in entity terms. LoadData is
 * the only asynchronous member. Each write returns a success flag, and new ids for schedules and
 * groups come back through out parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    public interface IDataAdaptor
    {
        List<DowntimeSchedule> DowntimeSchedules { get; }
        List<Turbine> Turbines { get; }
        List<Group> Groups { get; }

        /// <summary>
        /// Each key is a schedule or group id, and each list holds the linked ids. For example,
        /// TurbinesByGroup[3] lists the turbine ids linked to group 3.
        /// </summary>
        Dictionary<int, List<int>> TurbinesByDowntimeSchedule { get; }
        Dictionary<int, List<int>> GroupsByDowntimeSchedule { get; }
        Dictionary<int, List<int>> TurbinesByGroup { get; }

        Settings Settings { get; set; }

        Task LoadData();
        bool SubmitSchedule(DowntimeSchedule downtimeSchedule, out int newId);
        bool DeleteDowntimeSchedule(int downtimeScheduleId);
        bool SubmitTurbine(Turbine turbine);
        bool SubmitGroup(Group group, out int newId);
        bool DeleteGroup(int groupId);
        bool LinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId);
        bool UnlinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId);
        bool LinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId);
        bool UnlinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId);
        bool LinkGroupAndTurbine(int groupId, int turbineId);
        bool UnlinkGroupAndTurbine(int groupId, int turbineId);
        bool SubmitSettings(Settings settings);
    }
}
