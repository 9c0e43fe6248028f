/*
 * Drives the usage manager against a SqlStandIn database. Connect takes a connection string and
 * two numbers, and Clear empties the manager. AddUsage and DiscontinueUsage record usages in
 * memory, and ForceSyncProcess or the background sync writes them to the usage table, which Stored
 * reads back. The tests check how repeated calls merge into one row, how the last error is handed
 * out, and that sync can be switched off and on again.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using LicenseManager.TORBEVIKClientUsage;
using Suite.Tests.Common;
using Xunit;

namespace Suite.Tests.Part003
{
    public class ClientUsageManagerTests
    {
        /// <summary>
        /// Reads all rows of the usage table straight from the server, for comparison with what the
        /// manager stored.
        /// </summary>
        private static DataRow[] Stored(SqlStandIn server)
        {
            return server.Query("SELECT * FROM TORBEVIKClientUsage").Rows.Cast<DataRow>().ToArray();
        }

        [Fact]
        public void ForceSyncProcess_StoresOccurrencesAndDuration_ThenOnlyWhatIsNotStoredYet()
        {
            using (var server = new SqlStandIn(20301))
            {
                var manager = VOClientUsageConnector.Connect("Provider=SQLOLEDB.1;" + server.ConnectionString(), 3600, 0);
                manager.Clear();
                // Two adds with the same arguments and one discontinue leave a single usage,
                // counted twice in Occurrences.
                Assert.True(manager.AddUsage(true, 2, 3, 4, "Reports"));
                Assert.True(manager.AddUsage(true, 2, 3, 4, "Reports"));
                Assert.True(manager.DiscontinueUsage(true, 2, 3, 4, "Reports"));
                Assert.Equal(1, manager.GetUsageCount());
                // Waiting over a second makes the stored duration at least 1.
                Thread.Sleep(1100);

                manager.ForceSyncProcess();

                Assert.True(string.IsNullOrEmpty(manager.GetLastError()));
                var row = Stored(server).Single();
                Assert.Equal(1, row["ExternalUser"]);
                Assert.Equal("Reports", row["UsageTitle"]);
                Assert.Equal(2L, row["Occurrences"]);
                long firstDuration = (long)row["Duration"];
                Assert.True(firstDuration >= 1);

                manager.AddUsage(true, 2, 3, 4, "Reports");
                manager.DiscontinueUsage(true, 2, 3, 4, "Reports");
                // One more add raises Occurrences to 3; the second discontinue of an already ended
                // usage adds no occurrence.
                manager.DiscontinueUsage(true, 2, 3, 4, "Reports");
                manager.ForceSyncProcess();

                row = Stored(server).Single();
                Assert.Equal(3L, row["Occurrences"]);
                long endedDuration = (long)row["Duration"];
                Assert.True(endedDuration >= firstDuration);

                // Stored and ended: the next sync leaves it alone.
                Thread.Sleep(1100);
                manager.ForceSyncProcess();
                Assert.Equal(endedDuration, (long)Stored(server).Single()["Duration"]);
            }
        }

        [Fact]
        public void ForceSyncProcess_ServerUnreachable_LastErrorTellsOnce_AndNotAgainAfterASuccess()
        {
            // Pooling=false and a three-second timeout make the failing sync return quickly, and
            // keep a pooled connection from being reused once the server starts.
            var manager = VOClientUsageConnector.Connect("Data Source=127.0.0.1,20302;Initial Catalog=TORBEVIK;User ID=" + SqlStandIn.User + ";Password=" + SqlStandIn.Password + ";Pooling=false;Connect Timeout=3", 3600, 0);
            manager.Clear();
            manager.AddUsage(false, 1, 1, 1, "Map");

            manager.ForceSyncProcess();

            Assert.StartsWith("Validating that WMS_SP_CRQ_UpdateTORBEVIKClientUsage exist failed: ", manager.GetLastError());
            // Reading the last error clears it, so the second call returns the empty string.
            Assert.Equal("", manager.GetLastError());

            using (var server = new SqlStandIn(20302))
            {
                // The usage added while the server was down is still pending and is stored now.
                manager.ForceSyncProcess();

                Assert.Equal("", manager.GetLastError());
                Assert.Single(Stored(server));
            }
        }

        [Fact]
        public void EnableSyncProcess_AfterDisableSyncProcess_StoresAgain()
        {
            using (var server = new SqlStandIn(20303))
            {
                // The second argument is 1 here instead of 3600. The background sync running after
                // the last EnableSyncProcess stores the row within the ten-second wait.
                var manager = VOClientUsageConnector.Connect(server.ConnectionString(), 1, 0);
                manager.Clear();
                manager.EnableSyncProcess();
                manager.DisableSyncProcess();
                manager.EnableSyncProcess();
                try
                {
                    manager.AddUsage(false, 1, 1, 1, "Map");

                    Assert.True(SpinWait.SpinUntil(() => Stored(server).Length == 1, 10000));
                }
                finally
                {
                    // Stops the background sync before the server is disposed.
                    manager.DisableSyncProcess();
                }
            }
        }
    }
}
