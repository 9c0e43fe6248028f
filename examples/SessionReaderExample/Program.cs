/*
 * Opens a session file, reads it and prints the session's user, park units, scenarios, folders,
 * online database and FTP connection, and feature codes, then checks each further argument as a
 * dongle code. Exit code 2 means bad usage, 1 means the file could not be opened or read, and 0
 * means success.
 */
using System;
using System.Linq;
using NortaRex.SessionReader;

namespace SessionReaderExample
{
    /// <summary>
    /// Reads a session file and prints the session: user, park and units, scenarios, folders, the
    /// online database and FTP connections, feature codes, and whether each dongle code given is set.
    ///   SessionReaderExample SESSIONFILE [DONGLECODE...]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SessionReaderExample SESSIONFILE [DONGLECODE...]");
                return 2;
            }
            SessionReader reader;
            try
            {
                // Any exception while opening the file ends the run with its message and the path,
                // exit code 1.
                reader = new SessionReader(args[0]);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message + ": " + args[0]);
                return 1;
            }
            var session = reader.ReadSession();
            // A null session counts as a read failure and ends the run with exit code 1.
            if (session == null)
            {
                Console.Error.WriteLine("The session could not be read");
                return 1;
            }
            Console.WriteLine("User: " + session.UserId + " " + session.UserInit + ", language " + session.Language + ", database version " + session.DBVersion + (session.Online ? ", online" : ", offline"));
            Console.WriteLine("Park: " + session.Park.ParkName);
            foreach (var unit in session.Park.ParkUnits)
            {
                Console.WriteLine("  Unit " + unit.SParkUnitId + ": " + unit.ParkUnitTitle + " (" + unit.UnitTypeTitle + ", " + unit.UnitTypeCapacity + ")");
            }
            foreach (var scenario in session.UserScenarios)
            {
                Console.WriteLine("Scenario " + scenario.SScenarioId + ": " + scenario.ScenarioName + ", units " + string.Join(",", scenario.ParkUnits));
            }
            Console.WriteLine("Folders: project " + session.SessionDir.ProjectDir + ", system " + session.SessionDir.SysDir + ", pictures " + session.SessionDir.PictureDir);
            Console.WriteLine("Online database: " + session.OnlineConnection.Address + ", " + session.OnlineConnection.Name + ", user " + session.OnlineConnection.User);
            // Port and virtual folder are joined with nothing between them, so the folder value is
            // printed exactly as stored, right after the port.
            Console.WriteLine("FTP: " + session.FtpConnection.Address + ":" + session.FtpConnection.Port + session.FtpConnection.FtpVirtualDir + ", user " + session.FtpConnection.UserId);
            Console.WriteLine("Feature codes: " + string.Join(",", session.FeatureCodeList));
            // Every argument after the file must be an integer: int.Parse throws on anything else,
            // and nothing here catches it. The query is lazy, so with the arguments FILE 5 x, code
            // 5 is printed before x stops the program.
            foreach (var code in args.Skip(1).Select(int.Parse))
            {
                Console.WriteLine("Dongle code " + code + ": " + reader.HasDongleCode(code));
            }
            return 0;
        }
    }
}
