/*
 * Declares the database operations of the client. Four reads return raw DataSets for schedules,
 * turbines, groups and settings, and each write reports success as a bool. Submits for schedules
 * and groups take an id and return newId through an out parameter. Link and unlink pairs keep the
 * schedule–turbine, schedule–group and group–turbine associations by id.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    public interface IDBDataAccess
    {
        DataSet GetDowntimeSchedules();
        DataSet GetTurbines();
        DataSet GetGroups();
        DataSet GetSettings();

        /// <summary>
        /// The schedule is passed as flat fields. Sunset, sunrise and delay values are ints, while
        /// wind speed and temperature limits are doubles.
        /// </summary>
        bool SubmitDowntimeSchedule(int id, bool isEnabled, string name, string description, DateTime startDate, DateTime endDate, bool isRecurring,
            int sunsetOffset, int sunriseOffset, double maxStopWindSpeed, double minStartWindSpeed, double maxStartAmbientTemperature, double minStopAmbientTemperature,
            bool isRainSensorEnabled, int rainTransitionDelay, out int newId);

        bool DeleteDowntimeSchedule(int downtimeScheduleId);
        bool SubmitTurbine(int id, bool isEnabled);
        bool SubmitGroup(int id, string name, string description, bool isEnabled, out int newId);
        bool DeleteGroup(int id);
        bool LinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId);
        bool UnlinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId);
        bool LinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId);
        bool UnlinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId);
        bool LinkGroupAndTurbine(int groupId, int turbineId);
        bool UnlinkGroupAndTurbine(int groupId, int turbineId);
        bool SubmitSettings(bool isDowntimeSchedulingEnabled, int windSpeedUpdateAverageInterval);
    }
}
