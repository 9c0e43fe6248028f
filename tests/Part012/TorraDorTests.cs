/*
 * Checks the TorraDor wrappers that are started and stopped through app-domain managers. SQLClient
 * validates logins against a local SQL server that the test opens on its own port.
 * TORBEVIKClientUsage counts usages and writes them to that server when a sync is forced. A failed
 * start can be retried on the same object. Each wrapper is started before use and stopped in a
 * finally block, and the license manager refuses calls before it is started.
 */
using System;
using System.Data;
using System.Linq;
using Suite.Tests.Common;
using TorraDor;
using Xunit;

namespace Suite.Tests.Part012
{
    /// <summary>
    /// Tests in this collection run one at a time, not alongside others that change certificate
    /// trust.
    /// </summary>
    [Collection(SqlStandIn.TrustCollection)]
    public class TorraDorTests
    {
        [Fact]
        public void SQLClient_InItsOwnDomain_ValidatesTheConnectionAndTellsTheLastError()
        {
            using (new SqlStandIn(21201))
            using (SqlStandIn.TrustCertificate())
            {
                var client = new SQLClient();
                client.Start();
                try
                {
                    // A result of 1 means the login worked and leaves the last error empty; 2 with
                    // a wrong password records a message starting "Denied - ".
                    Assert.Equal(1, client.ValidateSQLConnection("127.0.0.1,21201", "TORBEVIK", SqlStandIn.User, SqlStandIn.Password));
                    Assert.Equal("", client.GetLastError());

                    Assert.Equal(2, client.ValidateSQLConnection("127.0.0.1,21201", "TORBEVIK", SqlStandIn.User, "wrong"));
                    Assert.StartsWith("Denied - ", client.GetLastError());
                }
                finally
                {
                    client.Stop();
                }
            }
        }

        [Fact]
        public void TORBEVIKClientUsage_InItsOwnDomain_SyncsTheUsagesToTheDatabase()
        {
            using (var server = new SqlStandIn(21202))
            {
                var usage = new TORBEVIKClientUsage();
                usage.Start();
                try
                {
                    usage.Init(server.ConnectionString(), 3600, 0);
                    // Adding the same usage twice and discontinuing it once leaves one entry,
                    // which the sync writes as a single row with two occurrences.
                    Assert.True(usage.AddUsage(false, 1, 2, 3, "Map"));
                    Assert.True(usage.AddUsage(false, 1, 2, 3, "Map"));
                    Assert.True(usage.DiscontinueUsage(false, 1, 2, 3, "Map"));
                    Assert.Equal(1, usage.GetUsageCount());

                    usage.ForceSyncProcess();

                    Assert.True(string.IsNullOrEmpty(usage.GetLastError()));
                    var row = server.Query("SELECT * FROM TORBEVIKClientUsage").Rows.Cast<DataRow>().Single();
                    Assert.Equal("Map", row["UsageTitle"]);
                    // The column comes back as a 64-bit integer, so the expected value is a long.
                    Assert.Equal(2L, row["Occurrences"]);
                }
                finally
                {
                    usage.Stop();
                }
                // After Stop, the wrapper refuses further usages and returns false.
                Assert.False(usage.AddUsage(false, 1, 2, 3, "Map"));
            }
        }

        [Fact]
        public void TORBEVIKClientUsage_AfterAFailedStart_StartsAgain()
        {
            // This manager throws on its first Start only, so the same usage object can be started
            // again.
            var usage = new TORBEVIKClientUsage(new FailingOnceManager());
            Assert.Throws<InvalidOperationException>(() => usage.Start());

            usage.Start();
            try
            {
                // Nothing listens on port 1, yet adding and counting usages still succeed, so
                // neither step needs the database.
                usage.Init("Data Source=127.0.0.1,1;Initial Catalog=TORBEVIK;User ID=sa;Password=x", 3600, 0);
                Assert.True(usage.AddUsage(false, 1, 2, 3, "Map"));
                Assert.Equal(1, usage.GetUsageCount());
            }
            finally
            {
                usage.Stop();
            }
        }

        private sealed class FailingOnceManager : IAppDomainManagerTORBEVIKClientUsage
        {
            private readonly AppDomainManagerTORBEVIKClientUsage manager = new AppDomainManagerTORBEVIKClientUsage();
            private bool failed;

            public IAppDomainFacadeTORBEVIKClientUsage Start()
            {
                if (!failed)
                {
                    failed = true;
                    throw new InvalidOperationException("The domain could not be created");
                }
                return manager.Start();
            }

            public void Stop(IAppDomainFacadeTORBEVIKClientUsage appDomainFacade)
            {
                manager.Stop(appDomainFacade);
            }
        }

        [Fact]
        public void LicenseManager_BeforeStart_RefusesEveryCall()
        {
            var licenseManager = new TorraDor.LicenseManager();

            // The exact message text is part of what is checked.
            var error = Assert.Throws<Exception>(() => licenseManager.Login(1, 1));
            Assert.Equal("License manager is not started", error.Message);
        }
    }
}
