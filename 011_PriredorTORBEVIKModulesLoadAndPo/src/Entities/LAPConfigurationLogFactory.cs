/*
 * Flattens configuration logs into presentation rows, one row per sector, and gives each row its
 * log's time stamp, park unit, user and source.
 */
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class LAPConfigurationLogFactory
    {
        public static List<PresentationConfigurationLog> Translate(List<LAPConfigurationLog> logs)
        {
            List<PresentationConfigurationLog> presentationLogs = new List<PresentationConfigurationLog>();
            foreach (var item in logs)
            {
                // A log with no sectors yields no rows: logs with 3 and 0 sectors give 3 rows, in
                // input order.
                foreach (var sector in item.Sectors)
                {
                    presentationLogs.Add(new PresentationConfigurationLog(sector, item.TimeStamp, item.ParkUnit, item.User, item.Source));
                }
            }
            return presentationLogs;
        }
    }
}
