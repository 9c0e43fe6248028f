// Stand-in for Microsoft SQL Server: the downtime scheduler procedures that 006 (DBDataAccess) calls,
// over in-memory tables of schedules, groups, their links to park units, and the global parameters.
// The park units come from initial data (--data), e.g.
//
//     [BMParkUnit]
//     ParkUnitId:int|ParkUnitTitle:string|ParkUnitSerialNumber:string|UnitTypeTitle:string|ParkUnitBMEnabled:bool
//     1|WTG 01|10001|V90|1
//
// @Operation codes are those of 006's DowntimeSchedulerOperator and GlobalParamOperator.
using System;
using System.Linq;

namespace SqlServerStandIn
{
    public class DowntimeSchedulerProcedures : IProcedureSet
    {
        private const int GetCompleteConfiguration = 1, GetTurbines = 2, GetGroups = 3;
        private const int InsertSchedule = 4, UpdateSchedule = 5, DeleteSchedule = 6;
        private const int InsertGroup = 7, UpdateGroup = 8, DeleteGroup = 9, UpdateParkUnit = 10;
        private const int SelectGlobalParams = 1, UpdateGlobalParams = 2;

        private static readonly string[] ScheduleColumns =
        {
            "BMScheduleId:int", "BMScheduleName:string", "BMScheduleDescription:string", "BMScheduleEnabled:bool",
            "BMScheduleStart:datetime", "BMScheduleEnd:datetime", "BMScheduleReccuring:bool", "SunsetOffset:int",
            "SunriseOffset:int", "MaxStopWindSpeed:double", "MinStartWindSpeed:double", "MaxStartAmbientTemp:double",
            "MinStopAmbientTemp:double", "RainSensorEnabled:int", "RainTransitionDelay:int", "UserId:int"
        };
        private static readonly string[] ParkUnitColumns =
        {
            "ParkUnitId:int", "ParkUnitTitle:string", "ParkUnitSerialNumber:string", "UnitTypeTitle:string", "ParkUnitBMEnabled:bool"
        };
        private static readonly string[] GroupColumns =
        {
            "BMGroupId:int", "BMGroupName:string", "BMGroupDescription:string", "Enabled:bool", "UserId:int"
        };

        public void Register(Database db)
        {
            db.CreateTable("BMParkUnit", ParkUnitColumns);
            db.CreateTable("BMSchedule", ScheduleColumns);
            db.CreateTable("BMGroup", GroupColumns);
            db.CreateTable("BMParkUnitGroup", "BMGroupId:int", "ParkUnitId:int");
            db.CreateTable("BMParkUnitSchedule", "BMScheduleId:int", "ParkUnitId:int");
            db.CreateTable("BMParkUnitGroupSchedule", "BMScheduleId:int", "BMGroupId:int");
            db.CreateTable("BMGlobalParam", "BatMitigationEnabled:bool", "BMWindSpeedAvgUPDInterval:int", "UserId:int");

            db.AddProcedure("WMS_SP_BM_SelectConfiguration", SelectConfiguration);
            db.AddProcedure("WMS_SP_BM_OperateGlobalParam", OperateGlobalParam);
            db.AddProcedure("WMS_SP_BM_OperateSchedule", OperateSchedule);
            db.AddProcedure("WMS_SP_BM_OperateGroup", OperateGroup);
            db.AddProcedure("WMS_SP_BM_OperateParkUnitSchedule", OperateParkUnitSchedule);
            db.AddProcedure("WMS_SP_BM_OperateParkUnitGroupSchedule", OperateParkUnitGroupSchedule);
            db.AddProcedure("WMS_SP_BM_OperateParkUnitGroup", OperateParkUnitGroup);
        }

        /// <summary>
        /// 1: schedules, park units, groups, group-unit, schedule-unit and schedule-group links, in
        /// that order; 2: park units; 3: groups.
        /// </summary>
        private static int SelectConfiguration(ProcedureCall call)
        {
            switch (Operation(call))
            {
                case GetCompleteConfiguration:
                    Copy(call, "BMSchedule", ScheduleColumns);
                    Copy(call, "BMParkUnit", ParkUnitColumns);
                    Copy(call, "BMGroup", GroupColumns);
                    Copy(call, "BMParkUnitGroup", "BMGroupId:int", "ParkUnitId:int");
                    Copy(call, "BMParkUnitSchedule", "BMScheduleId:int", "ParkUnitId:int");
                    Copy(call, "BMParkUnitGroupSchedule", "BMScheduleId:int", "BMGroupId:int");
                    return 0;
                case GetTurbines:
                    Copy(call, "BMParkUnit", ParkUnitColumns);
                    return 0;
                case GetGroups:
                    Copy(call, "BMGroup", GroupColumns);
                    return 0;
            }
            throw UnknownOperation(call);
        }

        private static int OperateGlobalParam(ProcedureCall call)
        {
            var table = call.Database.Table("BMGlobalParam");
            switch (Operation(call))
            {
                case SelectGlobalParams:
                    Copy(call, "BMGlobalParam", "BatMitigationEnabled:bool", "BMWindSpeedAvgUPDInterval:int");
                    return 0;
                case UpdateGlobalParams:
                    var row = table.Rows.FirstOrDefault() ?? table.Insert();
                    table.Set(row, "BatMitigationEnabled", call["@BatMitigationEnabled"]);
                    table.Set(row, "BMWindSpeedAvgUPDInterval", call["@BMWindSpeedAvgUPDInterval"]);
                    table.Set(row, "UserId", call["@UserId"]);
                    return 0;
            }
            throw UnknownOperation(call);
        }

        /// <summary>
        /// Insert sets @Id to the new key; delete also removes the schedule's links.
        /// </summary>
        private static int OperateSchedule(ProcedureCall call)
        {
            var table = call.Database.Table("BMSchedule");
            var operation = Operation(call);
            switch (operation)
            {
                case InsertSchedule:
                case UpdateSchedule:
                    var row = operation == InsertSchedule
                        ? table.Insert(NextId(table, "BMScheduleId"))
                        : Existing(table, "BMScheduleId", call["@Id"]);
                    table.Set(row, "BMScheduleName", call["@ScheduleName"]);
                    table.Set(row, "BMScheduleDescription", call["@ScheduleDescription"]);
                    table.Set(row, "BMScheduleEnabled", call["@ScheduleEnabled"]);
                    table.Set(row, "BMScheduleStart", call["@ScheduleStart"]);
                    table.Set(row, "BMScheduleEnd", call["@ScheduleEnd"]);
                    table.Set(row, "BMScheduleReccuring", call["@ScheduleRecurring"]);
                    table.Set(row, "SunsetOffset", call["@SunsetOffset"]);
                    table.Set(row, "SunriseOffset", call["@SunriseOffset"]);
                    table.Set(row, "MaxStopWindSpeed", call["@MaxStopWindSpeed"]);
                    table.Set(row, "MinStartWindSpeed", call["@MinStartWindSpeed"]);
                    table.Set(row, "MaxStartAmbientTemp", call["@MaxStartAmbientTemp"]);
                    table.Set(row, "MinStopAmbientTemp", call["@MinStopAmbientTemp"]);
                    table.Set(row, "RainSensorEnabled", call["@RainSensorEnabled"]);
                    table.Set(row, "RainTransitionDelay", call["@RainTransitionDelay"]);
                    table.Set(row, "UserId", call["@UserId"]);
                    if (operation == InsertSchedule)
                        call.SetOutput("@Id", row["BMScheduleId"]);
                    return 0;
                case DeleteSchedule:
                    var id = Convert.ToInt32(call["@Id"]);
                    table.Rows.RemoveAll(r => Equals(r["BMScheduleId"], id));
                    call.Database.Table("BMParkUnitSchedule").Rows.RemoveAll(r => Equals(r["BMScheduleId"], id));
                    call.Database.Table("BMParkUnitGroupSchedule").Rows.RemoveAll(r => Equals(r["BMScheduleId"], id));
                    return 0;
            }
            throw UnknownOperation(call);
        }

        private static int OperateGroup(ProcedureCall call)
        {
            var table = call.Database.Table("BMGroup");
            var operation = Operation(call);
            switch (operation)
            {
                case InsertGroup:
                case UpdateGroup:
                    var row = operation == InsertGroup
                        ? table.Insert(NextId(table, "BMGroupId"))
                        : Existing(table, "BMGroupId", call["@Id"]);
                    table.Set(row, "BMGroupName", call["@GroupName"]);
                    table.Set(row, "BMGroupDescription", call["@GroupDescription"]);
                    table.Set(row, "Enabled", call["@Enabled"]);
                    table.Set(row, "UserId", call["@UserId"]);
                    if (operation == InsertGroup)
                        call.SetOutput("@Id", row["BMGroupId"]);
                    return 0;
                case DeleteGroup:
                    var id = Convert.ToInt32(call["@Id"]);
                    table.Rows.RemoveAll(r => Equals(r["BMGroupId"], id));
                    call.Database.Table("BMParkUnitGroup").Rows.RemoveAll(r => Equals(r["BMGroupId"], id));
                    call.Database.Table("BMParkUnitGroupSchedule").Rows.RemoveAll(r => Equals(r["BMGroupId"], id));
                    return 0;
            }
            throw UnknownOperation(call);
        }

        /// <summary>
        /// Links (insert) or unlinks (delete) a schedule and a park unit; update sets the unit's
        /// downtime scheduling switch.
        /// </summary>
        private static int OperateParkUnitSchedule(ProcedureCall call)
        {
            if (Operation(call) == UpdateParkUnit)
            {
                var units = call.Database.Table("BMParkUnit");
                units.Set(Existing(units, "ParkUnitId", call["@ParkUnitId"]), "ParkUnitBMEnabled", call["@Enabled"]);
                return 0;
            }
            return Link(call, "BMParkUnitSchedule", "BMScheduleId", "@ScheduleId", "ParkUnitId", "@ParkUnitId", InsertSchedule, DeleteSchedule);
        }

        private static int OperateParkUnitGroupSchedule(ProcedureCall call)
        {
            return Link(call, "BMParkUnitGroupSchedule", "BMScheduleId", "@ScheduleId", "BMGroupId", "@GroupId", InsertSchedule, DeleteSchedule);
        }

        private static int OperateParkUnitGroup(ProcedureCall call)
        {
            return Link(call, "BMParkUnitGroup", "BMGroupId", "@GroupId", "ParkUnitId", "@ParkUnitId", InsertGroup, DeleteGroup);
        }

        private static int Link(ProcedureCall call, string tableName, string column1, string parameter1, string column2, string parameter2,
            int insert, int delete)
        {
            var table = call.Database.Table(tableName);
            var id1 = Convert.ToInt32(call[parameter1]);
            var id2 = Convert.ToInt32(call[parameter2]);
            Func<Row, bool> match = r => Equals(r[column1], id1) && Equals(r[column2], id2);
            var operation = Operation(call);
            if (operation == insert)
            {
                if (!table.Rows.Any(match))
                    table.Insert(id1, id2);
                return 0;
            }
            if (operation == delete)
            {
                table.Rows.RemoveAll(r => match(r));
                return 0;
            }
            throw UnknownOperation(call);
        }

        private static int Operation(ProcedureCall call)
        {
            return Convert.ToInt32(call["@Operation"] ?? 0);
        }

        private static ProcedureException UnknownOperation(ProcedureCall call)
        {
            return new ProcedureException(50000, call.Name + ": unknown @Operation " + call["@Operation"] + ".");
        }

        private static void Copy(ProcedureCall call, string tableName, params string[] columns)
        {
            var result = call.AddResult(columns);
            foreach (var row in call.Database.Table(tableName).Rows)
                result.AddRow(result.Columns.Select(c => row[c.Name]).ToArray());
        }

        private static int NextId(Table table, string column)
        {
            return table.Rows.Select(r => (int)r[column]).DefaultIfEmpty(0).Max() + 1;
        }

        private static Row Existing(Table table, string column, object id)
        {
            var key = Convert.ToInt32(id);
            var row = table.Rows.FirstOrDefault(r => Equals(r[column], key));
            if (row == null)
                throw new ProcedureException(50000, table.Name + " has no row with " + column + " " + key + ".");
            return row;
        }
    }
}
