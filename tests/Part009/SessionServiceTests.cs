/*
 * Builds a session file with known values, writes it to a temporary file, reads it back with
 * SessionReader and wraps the result in SessionService. It then checks that each value comes out
 * on the IVOBSession. Data runs from the file object through WriteTemp, ReadSession and
 * SessionService.Session, and the temporary file is removed whatever the outcome.
 */
using System.IO;
using System.Linq;
using NortaRex.SessionReader;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Services;
using Suite.Tests.Common;
using Xunit;

namespace Suite.Tests.Part009
{
    public class SessionServiceTests
    {
        [Fact]
        public void Session_IsTheSessionFileRead()
        {
            var file = new SessionFile
            {
                SessionId = 4,
                UserId = 12,
                UserInit = "JS",
                DBVersion = "3.20.0",
                ParkName = "North",
                OnlineConnection = SessionFile.SqlConnectionString("127.0.0.1", 0, "TORBEVIK", "web", "pw1"),
                OfflineConnection = SessionFile.SqlConnectionString("127.0.0.1", 0, "Offline", "off", "pw2"),
                FtpConnection = SessionFile.FtpConnectionString("127.0.0.1", 2121, "ftpuser", "ftppw", "/data"),
                ScenarioId = 9,
                ScenarioName = "Winter",
                Units = { new SessionFile.Unit(7, "WTG 07"), new SessionFile.Unit(8, "WTG 08") },
                ScenarioUnits = { 8 }
            };
            // WriteTemp returns the path of the written file. The finally block below deletes it
            // even when an assertion fails.
            string path = file.WriteTemp();
            try
            {
                IVOBSession session = new SessionService(new SessionReader(path).ReadSession()).Session;

                // Online is expected to be true and ReportLogo1 to be logo1.png, although neither
                // is set explicitly on the file object above.
                Assert.Equal(new object[] { 4, 12, "JS", "3.20.0", true, "logo1.png" },
                    new object[] { session.Id, session.UserId, session.UserInit, session.DBVersion, session.Online, session.ReportLogo1 });
                Assert.Equal(new[] { "127.0.0.1", "TORBEVIK", "web", "pw1" },
                    new[] { session.OnlineConnection.Address, session.OnlineConnection.Name, session.OnlineConnection.User, session.OnlineConnection.Password });
                Assert.Equal("Offline", session.OfflineConnection.Name);
                // The FTP password is not compared; only the address, port, user and virtual
                // directory are.
                Assert.Equal(new object[] { "127.0.0.1", 2121, "ftpuser", "/data" },
                    new object[] { session.FtpConnection.Address, session.FtpConnection.Port, session.FtpConnection.UserId, session.FtpConnection.FtpVirtualDir });
                Assert.Equal("North", session.Park.ParkName);
                // Units keep file order, 7 then 8, and CParkUnitId is 0 for each.
                Assert.Equal(new[] { "7 WTG 07 0", "8 WTG 08 0" },
                    session.Park.ParkUnits.Select(u => u.SParkUnitId + " " + u.ParkUnitTitle + " " + u.CParkUnitId));
                // PictureDir is the file's BaseDir followed by Picture and a trailing directory
                // separator.
                Assert.Equal(file.BaseDir + "Picture" + Path.DirectorySeparatorChar, session.SessionDir.PictureDir);
                // Exactly one scenario is expected, holding only unit 8 from ScenarioUnits, with
                // CScenarioId 0.
                IVOBScenario scenario = Assert.Single(session.UserScenarios);
                Assert.Equal(new object[] { 9, "Winter", 0 }, new object[] { scenario.SScenarioId, scenario.ScenarioName, scenario.CScenarioId });
                Assert.Equal(new[] { 8 }, scenario.ParkUnits);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
