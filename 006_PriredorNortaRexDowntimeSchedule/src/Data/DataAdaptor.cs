/*
 * Loads the scheduler configuration through IDBDataAccess into entity lists and id lookup maps,
 * and forwards edits back to it. LoadData starts one task that runs four loaders in order:
 * turbines, groups, schedules with their three link tables, then settings. The settings step also
 * takes the Celsius flag from IFileDataAccess. The public lists and maps stay null until that task
 * fills them, so callers should await it before reading. On a reload, each one is replaced only
 * when its table comes back. Submit, delete, link and unlink calls change the database only, never
 * these cached collections, and return the data layer's result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Priredor.NortaRex.DowntimeScheduler.Client.Data;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    public class DataAdaptor : IDataAdaptor
    {
        private readonly IDBDataAccess dbDataAccess;
        private readonly IFileDataAccess fileDataAccess;
        private readonly ILog log;

        public DataAdaptor(IDBDataAccess dbDataAccess, IFileDataAccess fileDataAccess, ILog log)
        {
            this.dbDataAccess = dbDataAccess;
            this.fileDataAccess = fileDataAccess;
            this.log = log;
        }

        /// <summary>
        /// Each load assigns a new list. A reference taken before a reload keeps the old rows.
        /// </summary>
        public List<DowntimeSchedule> DowntimeSchedules { get; private set; }

        public List<Turbine> Turbines { get; private set; }

        public List<Group> Groups { get; private set; }

        /// <summary>
        /// Keyed by schedule id, with the linked turbine ids in row order. Duplicates are kept, and
        /// -1 marks a row whose ParkUnitId was blank.
        /// </summary>
        public Dictionary<int, List<int>> TurbinesByDowntimeSchedule { get; private set; }

        /// <summary>
        /// Keyed by schedule id, with the linked group ids in row order; filled from result table
        /// 5.
        /// </summary>
        public Dictionary<int, List<int>> GroupsByDowntimeSchedule { get; private set; }

        /// <summary>
        /// Keyed by group id, with turbine ids and -1 for a blank ParkUnitId; filled from result
        /// table 3.
        /// </summary>
        public Dictionary<int, List<int>> TurbinesByGroup { get; private set; }

        /// <summary>
        /// The only publicly settable member. GetSettings updates an existing instance in place
        /// rather than replacing it, so a reference shared elsewhere sees the loaded values.
        /// </summary>
        public Settings Settings { get; set; }

        public Task LoadData()
        {
            // An exception from GetGroups, GetSchedulesAndLinks or GetSettings faults the returned
            // task and skips the loaders after it. GetTurbines logs its own errors, so it does not
            // stop the chain.
            var loadTask = new Task(() =>
            {
                GetTurbines();
                GetGroups();
                GetSchedulesAndLinks();
                GetSettings();
            });
            // Work begins here, before the task is returned; awaiting the result is how a caller
            // knows the properties are filled.
            loadTask.Start();

            return loadTask;
        }

        private void GetTurbines()
        {
            try
            {
                // dbDataAccess.GetTurbines already returns null on a database error. This catch
                // also covers mapping errors from MapTurbine, such as a missing ParkUnitTitle
                // column.
                var turbinesDataSet = dbDataAccess.GetTurbines();
                if (turbinesDataSet != null)
                {
                    var turbinesDataTable = DataHelper.GetFirstDataTableFromDataSet(turbinesDataSet);
                    if (turbinesDataTable != null)
                    {
                        Turbines = turbinesDataTable.Rows.Cast<DataRow>().Select(dataRow => MapTurbine(dataRow)).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in GetTurbines", ex);
            }
        }

        private void GetGroups()
        {
            // No catch here: a database or mapping error propagates and faults the LoadData task.
            var groupsDataSet = dbDataAccess.GetGroups();
            if (groupsDataSet != null)
            {
                var groupsDataTable = DataHelper.GetFirstDataTableFromDataSet(groupsDataSet);
                if (groupsDataTable != null)
                {
                    Groups = groupsDataTable.Rows.Cast<DataRow>().Select(dataRow => MapGroup(dataRow)).ToList();
                }
            }
        }

        private void GetSchedulesAndLinks()
        {
            var downtimeSchedulesDataSet = dbDataAccess.GetDowntimeSchedules();
            if (downtimeSchedulesDataSet != null)
            {
                // Tables are read by position from the single configuration result: 0 holds
                // schedule rows, 4 schedule-to-turbine rows, 5 schedule-to-group rows, and 3
                // group-to-turbine rows.
                var schedulesDataTable = DataHelper.GetDataTableFromDataSet(downtimeSchedulesDataSet, 0);
                if (schedulesDataTable != null)
                {
                    DowntimeSchedules = schedulesDataTable.Rows.Cast<DataRow>().Select(dataRow => MapSchedule(dataRow)).ToList();
                }

                var turbinesByScheduleDataTable = DataHelper.GetDataTableFromDataSet(downtimeSchedulesDataSet, 4);
                if (turbinesByScheduleDataTable != null)
                {
                    // A fresh map replaces the old one. If the table is null, the previous map, or
                    // null, stays.
                    TurbinesByDowntimeSchedule = new Dictionary<int, List<int>>();

                    foreach (DataRow row in turbinesByScheduleDataTable.Rows)
                    {
                        var scheduleId = Convert.ToInt32(row["BMScheduleId"]);

                        // A DBNull ParkUnitId prints as an empty string and becomes -1. Example:
                        // rows (7, 12), (7, NULL), (9, 12) give {7: [12, -1], 9: [12]}.
                        var turbineId = !string.IsNullOrEmpty(row["ParkUnitId"].ToString()) ? Convert.ToInt32(row["ParkUnitId"]) : -1;

                        if (TurbinesByDowntimeSchedule.ContainsKey(scheduleId))
                        {
                            TurbinesByDowntimeSchedule[scheduleId].Add(turbineId);
                        }
                        else
                        {
                            TurbinesByDowntimeSchedule.Add(scheduleId, new List<int> { turbineId });
                        }
                    }
                }

                var groupsByScheduleDataTable = DataHelper.GetDataTableFromDataSet(downtimeSchedulesDataSet, 5);
                if (groupsByScheduleDataTable != null)
                {
                    GroupsByDowntimeSchedule = new Dictionary<int, List<int>>();

                    foreach (DataRow row in groupsByScheduleDataTable.Rows)
                    {
                        var scheduleId = Convert.ToInt32(row["BMScheduleId"]);
                        // BMGroupId has no blank check, so a NULL in it makes Convert.ToInt32
                        // throw and faults the load.
                        var groupId = Convert.ToInt32(row["BMGroupId"]);

                        if (GroupsByDowntimeSchedule.ContainsKey(scheduleId))
                        {
                            GroupsByDowntimeSchedule[scheduleId].Add(groupId);
                        }
                        else
                        {
                            GroupsByDowntimeSchedule.Add(scheduleId, new List<int> { groupId });
                        }
                    }
                }

                var turbinesByGroupDataTable = DataHelper.GetDataTableFromDataSet(downtimeSchedulesDataSet, 3);
                if (turbinesByGroupDataTable != null)
                {
                    TurbinesByGroup = new Dictionary<int, List<int>>();

                    foreach (DataRow row in turbinesByGroupDataTable.Rows)
                    {
                        var groupId = Convert.ToInt32(row["BMGroupId"]);
                        // Same blank-to-minus-one rule as the schedule map. Example: rows (3, 12),
                        // (3, NULL) give {3: [12, -1]}.
                        var turbineId = !string.IsNullOrEmpty(row["ParkUnitId"].ToString()) ? Convert.ToInt32(row["ParkUnitId"]) : -1;

                        if (TurbinesByGroup.ContainsKey(groupId))
                        {
                            TurbinesByGroup[groupId].Add(turbineId);
                        }
                        else
                        {
                            TurbinesByGroup.Add(groupId, new List<int> { turbineId });
                        }
                    }
                }
            }
        }

        private void GetSettings()
        {
            // Reused across reloads so that code holding this Settings object sees the new values.
            if (Settings == null)
            {
                Settings = new Settings();
            }
            var settingsDataSet = dbDataAccess.GetSettings();
            if (settingsDataSet != null)
            {
                var settingsDataRow = DataHelper.GetFirstDataRowFromDataSet(settingsDataSet);
                if (settingsDataRow != null)
                {
                    string batMitigationEnabled = settingsDataRow["BatMitigationEnabled"].ToString();
                    // NULL or empty counts as enabled. Otherwise the text must be a boolean
                    // literal such as "True" or "False", which is what a bit column's ToString
                    // produces.
                    Settings.IsDowntimeSchedulingEnabled = string.IsNullOrEmpty(batMitigationEnabled) || Convert.ToBoolean(batMitigationEnabled);

                    string bmWindSpeedAvgUPDInterval = settingsDataRow["BMWindSpeedAvgUPDInterval"].ToString();
                    // Falls back to 10 when the value is NULL or empty; a non-numeric string
                    // throws.
                    Settings.WindSpeedUpdateAverageInterval = !string.IsNullOrEmpty(bmWindSpeedAvgUPDInterval) ? Convert.ToInt32(bmWindSpeedAvgUPDInterval) : 10;
                }
            }
            // Runs even when the database returned nothing, so UseCelsius always comes from the
            // preferences file, which yields true when the file is missing or unreadable.
            Settings.UseCelsius = fileDataAccess.GetPreferences();
        }

        public bool SubmitSchedule(DowntimeSchedule downtimeSchedule, out int newId)
        {
            // Id 0 makes DBDataAccess insert and return the new id in newId; any other Id updates
            // and returns that same Id.
            return dbDataAccess.SubmitDowntimeSchedule(downtimeSchedule.Id, downtimeSchedule.IsEnabled, downtimeSchedule.Name,
                    downtimeSchedule.Description, downtimeSchedule.StartDate, downtimeSchedule.EndDate, downtimeSchedule.IsRecurring,
                    downtimeSchedule.SunsetOffset, downtimeSchedule.SunriseOffset, downtimeSchedule.MaxStopWindSpeed, downtimeSchedule.MinStartWindSpeed,
                    downtimeSchedule.MaxStartAmbientTemperature, downtimeSchedule.MinStopAmbientTemperature, downtimeSchedule.IsRainSensorEnabled, downtimeSchedule.RainTransitionDelay,
                    out newId);
        }

        public bool DeleteDowntimeSchedule(int downtimeScheduleId)
        {
            return dbDataAccess.DeleteDowntimeSchedule(downtimeScheduleId);
        }

        public bool SubmitTurbine(Turbine turbine)
        {
            // Only Id and IsEnabled are sent; Name, SerialNumber and Type are not.
            return dbDataAccess.SubmitTurbine(turbine.Id, turbine.IsEnabled);
        }

        public bool SubmitGroup(Group group, out int newId)
        {
            // Same id rule as SubmitSchedule: 0 inserts and newId receives the new id.
            return dbDataAccess.SubmitGroup(group.Id, group.Name, group.Description, group.IsEnabled, out newId);
        }

        public bool DeleteGroup(int groupId)
        {
            return dbDataAccess.DeleteGroup(groupId);
        }

        public bool LinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId)
        {
            return dbDataAccess.LinkDowntimeScheduleAndTurbine(downtimeScheduleId, turbineId);
        }

        public bool UnlinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId)
        {
            return dbDataAccess.UnlinkDowntimeScheduleAndTurbine(downtimeScheduleId, turbineId);
        }

        public bool LinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId)
        {
            return dbDataAccess.LinkDowntimeScheduleAndGroup(downtimeScheduleId, groupId);
        }

        public bool UnlinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId)
        {
            return dbDataAccess.UnlinkDowntimeScheduleAndGroup(downtimeScheduleId, groupId);
        }

        public bool LinkGroupAndTurbine(int groupId, int turbineId)
        {
            return dbDataAccess.LinkGroupAndTurbine(groupId, turbineId);
        }

        public bool UnlinkGroupAndTurbine(int groupId, int turbineId)
        {
            return dbDataAccess.UnlinkGroupAndTurbine(groupId, turbineId);
        }
        public bool SubmitSettings(Settings settings)
        {
            // Both writes always run, because each result is stored before the &&. The method
            // returns true only when the database and the file both succeed.
            var resultDb = dbDataAccess.SubmitSettings(settings.IsDowntimeSchedulingEnabled, settings.WindSpeedUpdateAverageInterval);
            var resultFile = fileDataAccess.SubmitPreferences(settings);

            return resultDb && resultFile;
        }

        /// <summary>
        /// The numeric, date and flag columns other than RainTransitionDelay are converted without
        /// a DBNull check. A NULL in any of them throws and, through GetSchedulesAndLinks, faults
        /// the load. Name and Description become empty strings when NULL. The column names,
        /// BMScheduleReccuring included, must match the result exactly.
        /// </summary>
        private DowntimeSchedule MapSchedule(DataRow dataRow)
        {
            return new DowntimeSchedule()
            {

                MaxStartAmbientTemperature = Convert.ToDouble(dataRow["MaxStartAmbientTemp"]),
                MinStopAmbientTemperature = Convert.ToDouble(dataRow["MinStopAmbientTemp"]),
                Description = dataRow["BMScheduleDescription"].ToString(),
                EndDate = Convert.ToDateTime(dataRow["BMScheduleEnd"]),
                Id = Convert.ToInt32(dataRow["BMScheduleId"]),
                IsEnabled = Convert.ToBoolean(dataRow["BMScheduleEnabled"]),
                Name = dataRow["BMScheduleName"].ToString(),
                IsRainSensorEnabled = Convert.ToInt32(dataRow["RainSensorEnabled"]) != 0,
                RainTransitionDelay = dataRow["RainTransitionDelay"] == DBNull.Value ? 0 : Convert.ToInt32(dataRow["RainTransitionDelay"]),
                IsRecurring = Convert.ToBoolean(dataRow["BMScheduleReccuring"]),
                StartDate = Convert.ToDateTime(dataRow["BMScheduleStart"]),
                SunriseOffset = Convert.ToInt32(dataRow["SunriseOffset"]),
                SunsetOffset = Convert.ToInt32(dataRow["SunsetOffset"]),
                MaxStopWindSpeed = Convert.ToDouble(dataRow["MaxStopWindSpeed"]),
                MinStartWindSpeed = Convert.ToDouble(dataRow["MinStartWindSpeed"])
            };
        }

        /// <summary>
        /// Tolerates missing or NULL columns. Id and SerialNumber keep Turbine's defaults when
        /// GetInt fails, IsEnabled keeps its default when GetBool fails, and Type becomes "-".
        /// ParkUnitTitle is read directly, so that column must exist.
        /// </summary>
        private Turbine MapTurbine(DataRow dataRow)
        {
            var turbine = new Turbine();

            if (GetInt(dataRow, "ParkUnitId", out int parkUnitId))
            {
                turbine.Id = parkUnitId;
            }

            if (GetBool(dataRow, "ParkUnitBMEnabled", out bool parkUnitBMEnabled))
            {
                turbine.IsEnabled = parkUnitBMEnabled;
            }

            turbine.Name = dataRow["ParkUnitTitle"].ToString();

            if (GetInt(dataRow, "ParkUnitSerialNumber", out int parkUnitSerialNumber))
            {
                turbine.SerialNumber = parkUnitSerialNumber;
            }

            turbine.Type = dataRow.Table.Columns.Contains("UnitTypeTitle") && dataRow["UnitTypeTitle"] != DBNull.Value ? dataRow["UnitTypeTitle"].ToString() : "-";

            return turbine;
        }

        /// <summary>
        /// Returns false with result -1 when the column is missing, NULL or not an integer, but
        /// only the first two cases log a warning. Example: "15" gives 15 and true; "15.5" gives -1
        /// and false.
        /// </summary>
        private bool GetInt(DataRow dataRow, string columnName, out int result)
        {
            result = -1;
            if (dataRow.Table.Columns.Contains(columnName) && dataRow[columnName] != DBNull.Value)
            {
                if (int.TryParse(dataRow[columnName].ToString(), out int tempResult))
                {
                    result = tempResult;
                    return true;
                }
            }
            else
            {
                log.Warn($"GetInt Error {columnName}");
            }

            return false;
        }

        /// <summary>
        /// Parses the text form, so only "True" or "False" in any letter case succeed. An int
        /// column holding 1 prints "1" and yields false without a warning.
        /// </summary>
        private bool GetBool(DataRow dataRow, string columnName, out bool result)
        {
            result = false;
            if (dataRow.Table.Columns.Contains(columnName) && dataRow[columnName] != DBNull.Value)
            {
                if (bool.TryParse(dataRow[columnName].ToString(), out bool tempResult))
                {
                    result = tempResult;
                    return true;
                }
            }
            else
            {
                log.Warn($"GetBool Error {columnName}");
            }

            return false;
        }

        /// <summary>
        /// IsEnabled is false when the Enabled column is missing or NULL. BMGroupId has no such
        /// guard and throws on NULL.
        /// </summary>
        private Group MapGroup(DataRow dataRow)
        {
            return new Group()
            {
                Id = Convert.ToInt32(dataRow["BMGroupId"]),
                Name = dataRow["BMGroupName"].ToString(),
                Description = dataRow["BMGroupDescription"].ToString(),
                IsEnabled = dataRow.Table.Columns.Contains("Enabled") && dataRow["Enabled"] != DBNull.Value && Convert.ToBoolean(dataRow["Enabled"])
            };
        }
    }
}
