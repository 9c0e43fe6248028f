// Stand-in for Microsoft SQL Server: the client-usage procedure that 003 (VOBDBClientUsageUpdater)
// calls, kept in the in-memory table TORBEVIKClientUsage.
namespace SqlServerStandIn
{
    public class ClientUsageProcedures : IProcedureSet
    {
        public void Register(Database db)
        {
            db.CreateTable("TORBEVIKClientUsage", "TORBEVIKClientUsageId:string", "ExternalUser:int", "UserType:int",
                "UsageType:int", "DeviceType:int", "UsageTitle:string", "Occurrences:long", "Duration:long");
            db.AddProcedure("WMS_SP_CRQ_UpdateTORBEVIKClientUsage", UpdateClientUsage);
        }

        /// <summary>
        /// Adds the occurrences and duration received to the usage's row, creating it on first use;
        /// returns 0 when stored, 1 when no usage id was given.
        /// </summary>
        private static int UpdateClientUsage(ProcedureCall call)
        {
            var id = call["@TORBEVIKClientUsageId"] as string;
            if (string.IsNullOrEmpty(id))
                return 1;

            var table = call.Database.Table("TORBEVIKClientUsage");
            var row = table.Rows.Find(r => (string)r["TORBEVIKClientUsageId"] == id)
                ?? table.Insert(id, null, null, null, null, null, 0L, 0L);
            table.Set(row, "ExternalUser", call["@ExternalUser"]);
            table.Set(row, "UserType", call["@UserType"]);
            table.Set(row, "UsageType", call["@UsageType"]);
            table.Set(row, "DeviceType", call["@DeviceType"]);
            table.Set(row, "UsageTitle", call["@UsageTitle"]);
            table.Set(row, "Occurrences", (long)row["Occurrences"] + System.Convert.ToInt64(call["@Occurrences"] ?? 0L));
            table.Set(row, "Duration", (long)row["Duration"] + System.Convert.ToInt64(call["@Duration"] ?? 0L));
            return 0;
        }
    }
}
