/*
 * Checks the codes ValidateSQLConnection returns and the text GetLastError gives. With the
 * SqlStandIn certificate trusted, the right password yields 1 and an empty error, and a wrong one
 * yields 2 with a message starting "Denied - ". With nothing listening on the port, it yields 0
 * and "Unknown - ".
 */
using LicenseManager.SQLClient;
using Suite.Tests.Common;
using Xunit;

namespace Suite.Tests.Part002
{
    /// <summary>
    /// Tests that change certificate trust share this xUnit collection, so they never run at the
    /// same time.
    /// </summary>
    [Collection(SqlStandIn.TrustCollection)]
    public class SQLClientTests
    {
        [Fact]
        public void ValidateSQLConnection_TrustedCertificate_AllowsTheRightPasswordAndDeniesAWrongOne()
        {
            using (new SqlStandIn(20201))
            using (SqlStandIn.TrustCertificate())
            {
                // The data source uses the host,port form, so each test aims at its own port.
                var client = VOClientSQLConnector.Connect("127.0.0.1,20201", "TORBEVIK", SqlStandIn.User, SqlStandIn.Password);
                Assert.Equal(1, client.ValidateSQLConnection());
                Assert.Equal("", client.GetLastError());

                client = VOClientSQLConnector.Connect("127.0.0.1,20201", "TORBEVIK", SqlStandIn.User, "wrong");
                Assert.Equal(2, client.ValidateSQLConnection());
                Assert.StartsWith("Denied - ", client.GetLastError());
                Assert.Contains("Login failed for user 'sa'", client.GetLastError());
            }
        }

        [Fact]
        public void ValidateSQLConnection_NothingListening_ReportsUnknownAndTheError()
        {
            var client = VOClientSQLConnector.Connect("127.0.0.1,20202", "TORBEVIK", SqlStandIn.User, SqlStandIn.Password);
            Assert.Equal(0, client.ValidateSQLConnection());
            Assert.StartsWith("Unknown - ", client.GetLastError());
        }
    }
}
