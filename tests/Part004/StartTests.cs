/*
 * Tests WebServiceSettings.ReadSession, which reads a session file into the static
 * WebServiceSettings and StartupArgs properties and sets ParseError to Success, FileNotFound or
 * InvalidFileFormat. The first test writes a SessionFile built in code, then loads localizations
 * from its SysDir the way the main window does.
 */
using System;
using System.IO;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Suite.Tests.Common;
using UserManagement.Classes;
using Priredor.TORBEVIK.Modules.Common.Localization;
using Xunit;

namespace Suite.Tests.Part004
{
    public class StartTests
    {
        [Fact]
        public void ReadSession_FillsSettingsAndStartupArgs_AndLocalizationsReadTheShippedFile()
        {
            // Ends with the separator so that the name appended below lands inside this directory.
            var sysDir = Path.Combine(Path.GetTempPath(), "um_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(sysDir);
            // Localizations joins its paths with backslashes, which are part of a file name here.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files", "SYS", "UK", "WPF_UserManagement.txt"), sysDir + "UK\\WPF_UserManagement.txt");
            // The connection strings come from the SessionFile helpers; WriteTemp returns the path
            // of the file it wrote.
            var path = new SessionFile
            {
                OnlineConnection = SessionFile.SqlConnectionString("127.0.0.1", 20400, "TORBEVIK", "sa", "pw"),
                FtpConnection = SessionFile.FtpConnectionString("127.0.0.1", 20421, "ftp", "pw", "/"),
                UserInit = "JDO",
                UserId = 42,
                DBVersion = "3.24.1",
                Language = "DE",
                ParkName = "North Ridge",
                SysDir = sysDir,
            }.WriteTemp();
            try
            {
                // Results land in static properties, so each assertion reads the state left by the
                // last ReadSession call.
                WebServiceSettings.ReadSession(path);

                Assert.Equal(SettingsParseState.Success, WebServiceSettings.ParseError);
                Assert.Equal("127.0.0.1", WebServiceSettings.Host);
                Assert.Equal("JDO", WebServiceSettings.UserName);
                Assert.Equal(42, WebServiceSettings.UserId);
                Assert.Equal("3.24.1", WebServiceSettings.DBVersion);
                // ReadSession copies the version to both WebServiceSettings and StartupArgs.
                Assert.Equal("3.24.1", StartupArgs.DbVersion);
                Assert.Equal("North Ridge", StartupArgs.ParkName);
                Assert.Equal("JDO", StartupArgs.UserInit);

                // As MainWindow loads them.
                var localizations = new Localizations();
                localizations.SetLocalizations(WebServiceSettings.ProjectDir, WebServiceSettings.SysDir, WebServiceSettings.Language, "WPF_UserManagement.txt");
                // Only the UK file exists under SysDir while the session's Language is DE, and the
                // English text still comes back from it.
                Assert.Equal("Unknown user or wrong password.", localizations.GetLocalization("IncorrectUser_Message"));
            }
            finally
            {
                File.Delete(path);
                Directory.Delete(sysDir, true);
            }
        }

        [Fact]
        public void ReadSession_MissingOrUnreadableFile_SetsTheParseErrorLoginShows()
        {
            // This path is never created, so the state is FileNotFound.
            WebServiceSettings.ReadSession(Path.Combine(Path.GetTempPath(), "missing_" + Guid.NewGuid().ToString("N") + ".xml"));
            Assert.Equal(SettingsParseState.FileNotFound, WebServiceSettings.ParseError);

            // GetTempFileName creates an empty file, which is then filled with text that is not a
            // session file.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "not a session");
            try
            {
                WebServiceSettings.ReadSession(path);
                Assert.Equal(SettingsParseState.InvalidFileFormat, WebServiceSettings.ParseError);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
