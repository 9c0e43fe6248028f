/*
 * Turns each configuration read and write of the downtime scheduler client into a stored procedure
 * call through the injected ISQLDataAccess, building the SqlParameter lists by hand. Reads return
 * the raw DataSet, which DataAdaptor maps into entities. Writes choose an @Operation value,
 * usually from DowntimeSchedulerOperator or GlobalParamOperator, and most of them add
 * Globals.TORBEVIKUserId as @UserId. The constructor points the shared sqlDataAccess at
 * Globals.ConnectionString, so that value must be set before an instance is built. GetTurbines,
 * SubmitTurbine and SubmitSettings catch and log errors. Every other method lets database
 * exceptions reach its caller, and on success each write returns true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using log4net;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    /// <summary>
    /// Holds no state of its own beyond the two injected services. Procedure names and parameter
    /// names must match the database exactly, because SQL Server binds stored procedure arguments
    /// by name.
    /// </summary>
    public class DBDataAccess : IDBDataAccess
    {
        /// <summary>
        /// Shared by every method. The constructor overwrites its DefaultConnectionString, which
        /// also affects any other holder of the same instance.
        /// </summary>
        private readonly ISQLDataAccess sqlDataAccess;
        private readonly ILog log;

        public DBDataAccess(ISQLDataAccess sqlDataAccess, ILog log)
        {
            this.sqlDataAccess = sqlDataAccess;
            this.log = log;

            // Globals.ConnectionString is read once, here. A later change to it does not reach
            // this object unless the constructor runs again.
            this.sqlDataAccess.DefaultConnectionString = Globals.ConnectionString;
        }

        public DataSet GetDowntimeSchedules()
        {
            // One procedure call returns several result tables. DataAdaptor reads tables 0, 3, 4
            // and 5 by position, so the procedure's result order is part of the contract.
            var paramOp = new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.GetCompleteConfiguration);
            var sqlParameters = new SqlParameter[] { paramOp };
            return sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_SelectConfiguration", sqlParameters);
        }

        public DataSet GetTurbines()
        {
            DataSet result = null;

            // Unlike the other reads, errors here are logged and swallowed. A null return can
            // therefore mean a failure, and DataAdaptor.GetTurbines then leaves Turbines as it
            // was.
            try
            {
                // Passes the literal 2 as @Operation to the same procedure that
                // GetDowntimeSchedules calls. DataAdaptor maps the first table of this result into
                // Turbines.
                var paramOp = new SqlParameter("@Operation", 2);
                var sqlParameters = new SqlParameter[] { paramOp };
                result = sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_SelectConfiguration", sqlParameters);
            }
            catch (Exception ex)
            {
                log.Error("DBDataAccess exception", ex);
            }

            return result;
        }

        public DataSet GetGroups()
        {
            // Passes the literal 3 to the same configuration procedure. The first table of the
            // result is what DataAdaptor maps into Groups.
            var paramOp = new SqlParameter("@Operation", 3);
            var sqlParameters = new SqlParameter[] { paramOp };
            return sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_SelectConfiguration", sqlParameters);
        }

        public DataSet GetSettings()
        {
            // Calls a different procedure from the other reads. DataAdaptor uses only the first
            // row, reading the BatMitigationEnabled and BMWindSpeedAvgUPDInterval columns.
            var paramOp = new SqlParameter("@Operation", (int)GlobalParamOperator.SelectGlobalParams);
            var sqlParameters = new SqlParameter[] { paramOp };
            return sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_OperateGlobalParam", sqlParameters);
        }

        public bool SubmitDowntimeSchedule(int id, bool isEnabled, string name, string description, DateTime startDate,
            DateTime endDate, bool isRecurring, int sunsetOffset, int sunriseOffset, double maxStopWindSpeed, double minStartWindSpeed,
            double maxStartAmbientTemperature, double minStopAmbientTemperature, bool isRainSensorEnabled, int rainTransitionDelay,
            out int newId)
        {
            var parameters = new List<SqlParameter>();
            // Example: id 0 sends InsertSchedule with an output @Id; id 42 sends UpdateSchedule
            // with @Id = 42 as input.
            var opParameter = new SqlParameter("@Operation", id == 0 ? (int)DowntimeSchedulerOperator.InsertSchedule : (int)DowntimeSchedulerOperator.UpdateSchedule);
            var enabledDowntimeScheduleParameter = new SqlParameter("@ScheduleEnabled", isEnabled);
            var nameParameter = new SqlParameter("@ScheduleName", name);
            var descriptionParameter = new SqlParameter("@ScheduleDescription", description);
            var startDateParameter = new SqlParameter("@ScheduleStart", startDate);
            var endDateParameter = new SqlParameter("@ScheduleEnd", endDate);
            var isRecurringParameter = new SqlParameter("@ScheduleRecurring", isRecurring);
            var sunsetOffsetParameter = new SqlParameter("@SunsetOffset", sunsetOffset);
            var sunriseOffsetParameter = new SqlParameter("@SunriseOffset", sunriseOffset);
            var maxStopWsParameter = new SqlParameter("@MaxStopWindSpeed", maxStopWindSpeed);
            var minStartWsParameter = new SqlParameter("@MinStartWindSpeed", minStartWindSpeed);
            var maxStartAmbientTemperatureParameter = new SqlParameter("@MaxStartAmbientTemp", maxStartAmbientTemperature);
            var minStopAmbientTemperatureParameter = new SqlParameter("@MinStopAmbientTemp", minStopAmbientTemperature);
            // The rain flag goes as 1 or 0 while the other flags go as bool. MapSchedule reads it
            // back with Convert.ToInt32 != 0, so both directions treat it as a number.
            var isRainSensorEnabledParameter = new SqlParameter("@RainSensorEnabled", isRainSensorEnabled ? 1 : 0);
            var rainTransitionDelayParameter = new SqlParameter("@RainTransitionDelay", rainTransitionDelay);
            // Taken from Globals at call time, not passed in by the caller; the other writes that
            // send @UserId do the same.
            var userIdParameter = new SqlParameter("@UserId", Globals.TORBEVIKUserId);

            SqlParameter idParameter;
            // If new registration add out parameter
            if (id == 0)
            {
                // With Output direction the procedure can write the new row's id into this same
                // parameter object, which is read once the call returns.
                idParameter = new SqlParameter
                {
                    ParameterName = "@Id",
                    Size = 8,
                    Direction = ParameterDirection.Output
                };
            }
            else
            {
                idParameter = new SqlParameter("@Id", id);
            }

            parameters.Add(opParameter);
            parameters.Add(enabledDowntimeScheduleParameter);
            parameters.Add(nameParameter);
            parameters.Add(descriptionParameter);
            parameters.Add(startDateParameter);
            parameters.Add(endDateParameter);
            parameters.Add(isRecurringParameter);
            parameters.Add(sunsetOffsetParameter);
            parameters.Add(sunriseOffsetParameter);
            parameters.Add(maxStopWsParameter);
            parameters.Add(minStartWsParameter);
            parameters.Add(maxStartAmbientTemperatureParameter);
            parameters.Add(minStopAmbientTemperatureParameter);
            parameters.Add(isRainSensorEnabledParameter);
            parameters.Add(rainTransitionDelayParameter);
            parameters.Add(userIdParameter);
            parameters.Add(idParameter);

            // The returned DataSet is discarded. Only the database change and the @Id value matter
            // here.
            sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_OperateSchedule", parameters.ToArray());
            // Convert.ToInt32 throws if the value is DBNull, so an insert depends on the procedure
            // filling @Id.
            newId = Convert.ToInt32(idParameter.Value);

            // This method never returns false; failures surface as exceptions from the call above.
            return true;
        }

        public bool DeleteDowntimeSchedule(int downtimeScheduleId)
        {
            // Uses the same procedure as SubmitDowntimeSchedule with the DeleteSchedule operation,
            // sending only the id and the user.
            var parameters = new SqlParameter[]
            {
                new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.DeleteSchedule),
                new SqlParameter("@Id", downtimeScheduleId),
                new SqlParameter("@UserId", Globals.TORBEVIKUserId)
            };
            sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_OperateSchedule", parameters);
            return true;
        }

        public bool SubmitTurbine(int id, bool isEnabled)
        {
            // Errors are logged and turned into false, so callers get false here instead of an
            // exception.
            try
            {
                var parameters = new List<SqlParameter>();

                // UpdateParkUnit on the park-unit schedule procedure. The two turbine link methods
                // below call the same procedure with other operation values.
                var opParameter = new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.UpdateParkUnit);
                var idParameter = new SqlParameter("@ParkUnitId", id);
                var isBMEnabledParameter = new SqlParameter("@Enabled", isEnabled);
                var userIdParameter = new SqlParameter("@UserId", Globals.TORBEVIKUserId);

                parameters.Add(opParameter);
                parameters.Add(idParameter);
                parameters.Add(isBMEnabledParameter);
                parameters.Add(userIdParameter);

                sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_OperateParkUnitSchedule", parameters.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                log.Error("SubmitTurbine", ex);
                return false;
            }
        }

        public bool SubmitGroup(int id, string name, string description, bool isEnabled, out int newId)
        {
            var parameters = new List<SqlParameter>();
            // Same insert-or-update rule as SubmitDowntimeSchedule: id 0 inserts and returns the
            // new id through the output @Id; any other id updates and newId equals id.
            var opParameter = new SqlParameter("@Operation", id == 0 ? (int)DowntimeSchedulerOperator.InsertGroup : (int)DowntimeSchedulerOperator.UpdateGroup);
            var enabledParameter = new SqlParameter("@Enabled", isEnabled);
            var nameParameter = new SqlParameter("@GroupName", name);
            var descriptionParameter = new SqlParameter("@GroupDescription", description);
            var userIdParameter = new SqlParameter("@UserId", Globals.TORBEVIKUserId);

            SqlParameter idParameter;
            // If new registration add out parameter
            if (id == 0)
            {
                idParameter = new SqlParameter
                {
                    ParameterName = "@Id",
                    Size = 8,
                    Direction = ParameterDirection.Output
                };
            }
            else
            {
                idParameter = new SqlParameter("@Id", id);
            }

            parameters.Add(opParameter);
            parameters.Add(enabledParameter);
            parameters.Add(nameParameter);
            parameters.Add(descriptionParameter);
            parameters.Add(userIdParameter);
            parameters.Add(idParameter);

            sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_OperateGroup", parameters.ToArray());
            // Throws if an insert leaves @Id as DBNull; otherwise it returns the new or unchanged
            // id.
            newId = Convert.ToInt32(idParameter.Value);
            return true;
        }

        public bool DeleteGroup(int id)
        {
            var parameters = new SqlParameter[]
            {
                new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.DeleteGroup),
                new SqlParameter("@Id", id)
            };
            // The procedure receives only the operation and the id, and any database error
            // propagates.
            sqlDataAccess.StoredProcedureQuery("WMS_SP_BM_OperateGroup", parameters);
            return true;
        }

        /// <summary>
        /// Reuses DowntimeSchedulerOperator.InsertSchedule as the link operation on
        /// WMS_SP_BM_OperateParkUnitSchedule. It runs as a non-query, so no result is read back.
        /// </summary>
        public bool LinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId)
        {
            var parameters = new SqlParameter[]
            {
                new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.InsertSchedule),
                new SqlParameter("@ScheduleId", downtimeScheduleId),
                new SqlParameter("@ParkUnitId", turbineId),
                new SqlParameter("@UserId", Globals.TORBEVIKUserId)
            };
            sqlDataAccess.StoredProcedureNonQuery("WMS_SP_BM_OperateParkUnitSchedule", parameters);
            return true;
        }

        public bool UnlinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId)
        {
            // Mirrors the link method, using DeleteSchedule with the same pair of ids.
            var parameters = new SqlParameter[]
            {
                new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.DeleteSchedule),
                new SqlParameter("@ScheduleId", downtimeScheduleId),
                new SqlParameter("@ParkUnitId", turbineId),
                new SqlParameter("@UserId", Globals.TORBEVIKUserId)
            };
            sqlDataAccess.StoredProcedureNonQuery("WMS_SP_BM_OperateParkUnitSchedule", parameters);
            return true;
        }

        public bool LinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId)
        {
            var parameters = new SqlParameter[]
            {
                new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.InsertSchedule),
                new SqlParameter("@ScheduleId", downtimeScheduleId),
                new SqlParameter("@GroupId", groupId),
                new SqlParameter("@UserId",  Globals.TORBEVIKUserId)
            };
            sqlDataAccess.StoredProcedureNonQuery("WMS_SP_BM_OperateParkUnitGroupSchedule", parameters);
            return true;
        }

        public bool UnlinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId)
        {
            var parameters = new SqlParameter[]
            {
                new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.DeleteSchedule),
                new SqlParameter("@ScheduleId", downtimeScheduleId),
                new SqlParameter("@GroupId", groupId),
                new SqlParameter("@UserId",  Globals.TORBEVIKUserId)
            };
            sqlDataAccess.StoredProcedureNonQuery("WMS_SP_BM_OperateParkUnitGroupSchedule", parameters);
            return true;
        }

        /// <summary>
        /// Uses InsertGroup and DeleteGroup as the add and remove operations on
        /// WMS_SP_BM_OperateParkUnitGroup; SubmitGroup uses the same values on its own procedure.
        /// </summary>
        public bool LinkGroupAndTurbine(int groupId, int turbineId)
        {
            var parameters = new SqlParameter[]
            {
                new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.InsertGroup),
                new SqlParameter("@GroupId", groupId),
                new SqlParameter("@ParkUnitId", turbineId),
                new SqlParameter("@UserId", Globals.TORBEVIKUserId)
            };
            sqlDataAccess.StoredProcedureNonQuery("WMS_SP_BM_OperateParkUnitGroup", parameters);
            return true;
        }

        public bool UnlinkGroupAndTurbine(int groupId, int turbineId)
        {
            var parameters = new SqlParameter[]
            {
                new SqlParameter("@Operation", (int)DowntimeSchedulerOperator.DeleteGroup),
                new SqlParameter("@GroupId", groupId),
                new SqlParameter("@ParkUnitId", turbineId),
                new SqlParameter("@UserId", Globals.TORBEVIKUserId)
            };
            sqlDataAccess.StoredProcedureNonQuery("WMS_SP_BM_OperateParkUnitGroup", parameters);
            return true;
        }

        /// <summary>
        /// Writes both global values in one call. Any error is logged and reported as false, and
        /// DataAdaptor.SubmitSettings combines this result with the file write.
        /// </summary>
        public bool SubmitSettings(bool isDowntimeSchedulingEnabled, int windSpeedUpdateAverageInterval)
        {
            try
            {
                var parameters = new SqlParameter[]
                {
                    new SqlParameter("@Operation", (int)GlobalParamOperator.UpdateGlobalParams),
                    new SqlParameter("@BatMitigationEnabled", isDowntimeSchedulingEnabled),
                    new SqlParameter("@BMWindSpeedAvgUPDInterval", windSpeedUpdateAverageInterval),
                    new SqlParameter("@UserId", Globals.TORBEVIKUserId)
                };
                sqlDataAccess.StoredProcedureNonQuery("WMS_SP_BM_OperateGlobalParam", parameters);
                return true;
            }
            catch (Exception ex)
            {
                log.Error("SubmitSettings", ex);
            }
            return false;
        }
    }
}
