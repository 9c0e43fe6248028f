/*
 * Checks SessionReader against session files written to a temporary path. The reader is built on a
 * file path, ReadSession maps the file into a session with park, scenario, folders and parsed
 * connections, and HasDongleCode looks up the dongle codes that the file lists. A missing file
 * already fails in the constructor, and a file written from an empty SessionFile gives null from
 * ReadSession. Each test deletes its file afterwards.
 */
using System.IO;
using System.Linq;
using NortaRex.SessionReader;
using Suite.Tests.Common;
using Xunit;

namespace Suite.Tests.Part013
{
    public class SessionReaderTests
    {
        /// <summary>
        /// Fills every part the reader maps: user and language, folders, one scenario, two units,
        /// feature and dongle codes, and SQL and FTP connection strings built by the helper
        /// methods.
        /// </summary>
        private static SessionFile FullFile()
        {
            var file = new SessionFile
            {
                ParkName = "North Ridge",
                UserId = 42,
                UserInit = "JDO",
                Language = "de",
                BaseDir = "/srv/session/",
                PictureDir = "/srv/pictures/",
                ScenarioId = 5,
                ScenarioName = "Winter",
                OnlineConnection = SessionFile.SqlConnectionString("127.0.0.1", 21300, "TORBEVIK", "reader", "s3cret"),
                FtpConnection = SessionFile.FtpConnectionString("127.0.0.1", 21321, "ftpuser", "ftppw", "/upload"),
            };
            file.Units.Add(new SessionFile.Unit(7, "WTG 07") { UnitTypeCapacity = 3000 });
            file.Units.Add(new SessionFile.Unit(9, "WTG 09"));
            // Only unit 9 belongs to the scenario, so the scenario lists 9 while the park lists
            // both units.
            file.ScenarioUnits.Add(9);
            file.FeatureCodes.AddRange(new[] { 12, 305 });
            // Codes 1 and 40 are set; the neighbours 0, 2, 41 and 98 checked below are not.
            file.DongleCodes.AddRange(new[] { 1, 40 });
            return file;
        }

        [Fact]
        public void ReadSession_ReturnsParkScenarioFoldersAndConnections()
        {
            var path = FullFile().WriteTemp();
            try
            {
                var session = new SessionReader(path).ReadSession();

                Assert.NotNull(session);
                Assert.Equal(42, session.UserId);
                Assert.Equal("JDO", session.UserInit);
                Assert.Equal("de", session.Language);
                Assert.True(session.Online);
                Assert.Equal(new[] { 12, 305 }, session.FeatureCodeList);

                Assert.Equal("North Ridge", session.Park.ParkName);
                // The park units keep the order they have in the file.
                Assert.Equal(new[] { 7, 9 }, session.Park.ParkUnits.Select(u => u.SParkUnitId));
                Assert.Equal("WTG 07", session.Park.ParkUnits[0].ParkUnitTitle);
                Assert.Equal(3000, session.Park.ParkUnits[0].UnitTypeCapacity);

                var scenario = Assert.Single(session.UserScenarios);
                Assert.Equal(5, scenario.SScenarioId);
                Assert.Equal("Winter", scenario.ScenarioName);
                Assert.Equal(new[] { 9 }, scenario.ParkUnits);

                Assert.Equal("/srv/session/", session.SessionDir.BaseDir);
                Assert.Equal("/srv/pictures/", session.SessionDir.PictureDir);

                // The SQL address and port come back joined with a comma, the form SQL Server
                // connection strings use.
                Assert.Equal("127.0.0.1,21300", session.OnlineConnection.Address);
                Assert.Equal("TORBEVIK", session.OnlineConnection.Name);
                Assert.Equal("reader", session.OnlineConnection.User);
                Assert.Equal("s3cret", session.OnlineConnection.Password);
                // No offline connection is written, so its connection string reads as empty rather
                // than null.
                Assert.Equal("", session.OfflineConnection.ConnectionString);

                Assert.Equal("127.0.0.1", session.FtpConnection.Address);
                // The FTP port comes back as a separate number, not joined to the address.
                Assert.Equal(21321, session.FtpConnection.Port);
                Assert.Equal("ftpuser", session.FtpConnection.UserId);
                Assert.Equal("ftppw", session.FtpConnection.Password);
                Assert.Equal("/upload", session.FtpConnection.FtpVirtualDir);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void HasDongleCode_TellsTheSetCodes()
        {
            var path = FullFile().WriteTemp();
            try
            {
                var reader = new SessionReader(path);

                Assert.True(reader.HasDongleCode(1));
                Assert.True(reader.HasDongleCode(40));
                Assert.False(reader.HasDongleCode(2));
                Assert.False(reader.HasDongleCode(41));
                Assert.False(reader.HasDongleCode(0));
                Assert.False(reader.HasDongleCode(98));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingFile_Throws()
        {
            // The constructor itself throws, before any read is asked for.
            Assert.Throws<FileNotFoundException>(() => new SessionReader(Path.Combine(Path.GetTempPath(), "no_such_session.xml")));
        }

        [Fact]
        public void ReadSession_WithoutFtpConnection_ReturnsNull()
        {
            var path = new SessionFile().WriteTemp();
            try
            {
                // With none of the fields set, the FTP connection among them, there is no session
                // at all.
                Assert.Null(new SessionReader(path).ReadSession());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
