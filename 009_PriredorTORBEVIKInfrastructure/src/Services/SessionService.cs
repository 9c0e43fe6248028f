/*
 * Converts the session produced by the session reader into TORBEVIK entity objects and exposes
 * them as an IVOBSession. The constructor does all the work once: plain values are assigned
 * directly, and each nested part (connections, park, directories, scenarios) is rebuilt by one of
 * the private static factories below. Session is not reassigned afterwards.
 */
using System.Linq;
using NortaRex.SessionReader.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Entities;
using Priredor.TORBEVIK.Infrastructure.Interfaces;

namespace Priredor.TORBEVIK.Infrastructure.Services
{
    /// <summary>
    /// Gives the session that the session reader read as an IVOBSession. The C prefixed ids, which
    /// the session file does not hold, stay zero.
    /// </summary>
    public class SessionService : ISessionService
    {
        /// <summary>
        /// Each nested part of the incoming session must be non-null, since every factory reads
        /// members of its argument directly; a missing one throws and no service is created.
        /// </summary>
        public SessionService(ISession session)
        {
            // The three database connections share one factory, so each gets its own
            // TORBEVIKDatabaseConnection. UserScenarios is enumerated once by ToList, so scenarios
            // added to the source later are not seen.
            Session = new TORBEVIKSession(session.Id)
            {
                ConnectionId = session.ConnectionId,
                DateFormat = session.DateFormat,
                DBVersion = session.DBVersion,
                FtpConnection = CreateFtpConnection(session.FtpConnection),
                Language = session.Language,
                OfflineConnection = CreateDatabaseConnection(session.OfflineConnection),
                OfflineMasterConnection = CreateDatabaseConnection(session.OfflineMasterConnection),
                Online = session.Online,
                OnlineConnection = CreateDatabaseConnection(session.OnlineConnection),
                Park = CreatePark(session.Park),
                Phonebook = session.Phonebook,
                ReportLogo1 = session.ReportLogo1,
                ReportLogo2 = session.ReportLogo2,
                SessionDir = CreateSessionDir(session.SessionDir),
                TraceLevel = session.TraceLevel,
                UserId = session.UserId,
                UserInit = session.UserInit,
                UserScenarios = session.UserScenarios.Select(CreateScenario).ToList().AsReadOnly()
            };
        }

        public IVOBSession Session { get; private set; }

        /// <summary>
        /// Copies the five fields one to one, credentials and the finished connection string
        /// included; nothing is checked or rebuilt from the parts.
        /// </summary>
        private static IVOBDatabaseConnection CreateDatabaseConnection(IDatabaseConnection connection)
        {
            return new TORBEVIKDatabaseConnection
            {
                Address = connection.Address,
                Name = connection.Name,
                User = connection.User,
                Password = connection.Password,
                ConnectionString = connection.ConnectionString
            };
        }

        /// <summary>
        /// Same one-to-one copy for the FTP settings, port included.
        /// </summary>
        private static IVOBFtpConnection CreateFtpConnection(IFtpConnection connection)
        {
            return new TORBEVIKFtpConnection
            {
                Port = connection.Port,
                UserId = connection.UserId,
                Password = connection.Password,
                Address = connection.Address,
                FtpVirtualDir = connection.FtpVirtualDir,
                ConnectionString = connection.ConnectionString
            };
        }

        /// <summary>
        /// Each unit is cast to IVOBParkUnit so the Select yields the interface type that the
        /// read-only list holds; the list is built once, so later changes to the source's units are
        /// not seen.
        /// </summary>
        private static IVOBPark CreatePark(IPark park)
        {
            return new TORBEVIKPark
            {
                ParkName = park.ParkName,
                ParkUnits = park.ParkUnits.Select(unit => (IVOBParkUnit)new TORBEVIKParkUnit
                {
                    SParkUnitId = unit.SParkUnitId,
                    ParkUnitTitle = unit.ParkUnitTitle,
                    CommunicationLabel = unit.CommunicationLabel,
                    ParkUnitSerialNumber = unit.ParkUnitSerialNumber,
                    UnitTypeId = unit.UnitTypeId,
                    UnitTypeTitle = unit.UnitTypeTitle,
                    DeviceTitle = unit.DeviceTitle,
                    UnitTypeCapacity = unit.UnitTypeCapacity,
                    EventListId = unit.EventListId,
                    EventListFileName = unit.EventListFileName
                }).ToList().AsReadOnly()
            };
        }

        /// <summary>
        /// Unlike the park, the scenario's ParkUnits value is assigned as it is rather than mapped
        /// unit by unit.
        /// </summary>
        private static IVOBScenario CreateScenario(IScenario scenario)
        {
            return new TORBEVIKScenario
            {
                ScenarioActive = scenario.ScenarioActive,
                SScenarioId = scenario.SScenarioId,
                ScenarioName = scenario.ScenarioName,
                ParkUnits = scenario.ParkUnits
            };
        }

        /// <summary>
        /// Copies the nine directory paths; none is checked to exist.
        /// </summary>
        private static IVOBSessionDir CreateSessionDir(ISessionDir dir)
        {
            return new TORBEVIKSessionDir
            {
                ProgramFilesDir = dir.ProgramFilesDir,
                BaseDir = dir.BaseDir,
                DataDir = dir.DataDir,
                PhoneDir = dir.PhoneDir,
                SysDir = dir.SysDir,
                PictureDir = dir.PictureDir,
                ProjectDir = dir.ProjectDir,
                TempDir = dir.TempDir,
                VdfDir = dir.VdfDir
            };
        }
    }
}
