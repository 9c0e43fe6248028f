/*
 * Defines the read-only shape of a user session and the records it points to. These are database
 * and FTP connection details, the park with its units, the user's scenarios and a set of working
 * directories. Every member is a getter, so consumers can read a session through these contracts
 * but not change it.
 */
using System.Collections.ObjectModel;

namespace Priredor.TORBEVIK.Infrastructure.Interfaces
{
    public interface IVOBDatabaseConnection
    {
        string Address { get; }
        string Name { get; }
        string User { get; }
        string Password { get; }
        /// <summary>
        /// A full and a simple connection string are exposed alongside the separate address, name,
        /// user and password parts.
        /// </summary>
        string ConnectionString { get; }
        string ConnectionStringSimple { get; }
    }

    public interface IVOBFtpConnection
    {
        int Port { get; }
        string UserId { get; }
        string Password { get; }
        string Address { get; }
        string FtpVirtualDir { get; }
        string ConnectionString { get; }
    }

    public interface IVOBPark
    {
        string ParkName { get; }
        ReadOnlyCollection<IVOBParkUnit> ParkUnits { get; }
    }

    public interface IVOBParkUnit
    {
        int CParkUnitId { get; }
        int SParkUnitId { get; }
        string ParkUnitTitle { get; }
        int CommunicationLabel { get; }
        string ParkUnitSerialNumber { get; }
        int UnitTypeId { get; }
        string UnitTypeTitle { get; }
        string DeviceTitle { get; }
        int UnitTypeCapacity { get; }
        int EventListId { get; }
        string EventListFileName { get; }
    }

    public interface IVOBScenario
    {
        int ScenarioActive { get; }
        int CScenarioId { get; }
        int SScenarioId { get; }
        string ScenarioName { get; }
        /// <summary>
        /// Holds integer unit ids, not IVOBParkUnit objects, so unit details must be looked up in
        /// the session's Park.ParkUnits.
        /// </summary>
        ReadOnlyCollection<int> ParkUnits { get; }
    }

    public interface IVOBSession
    {
        int ConnectionId { get; }
        int DateFormat { get; }
        string DBVersion { get; }
        IVOBFtpConnection FtpConnection { get; }
        int Id { get; }
        string Language { get; }
        /// <summary>
        /// A session carries three database connections side by side: offline, offline master and
        /// online.
        /// </summary>
        IVOBDatabaseConnection OfflineConnection { get; }
        IVOBDatabaseConnection OfflineMasterConnection { get; }
        bool Online { get; }
        IVOBDatabaseConnection OnlineConnection { get; }
        IVOBPark Park { get; }
        string Phonebook { get; }
        string ReportLogo1 { get; }
        string ReportLogo2 { get; }
        IVOBSessionDir SessionDir { get; }
        int TraceLevel { get; }
        int UserId { get; }
        string UserInit { get; }
        ReadOnlyCollection<IVOBScenario> UserScenarios { get; }
    }

    public interface IVOBSessionDir
    {
        string ProgramFilesDir { get; }
        string BaseDir { get; }
        string DataDir { get; }
        string PhoneDir { get; }
        string SysDir { get; }
        string PictureDir { get; }
        string ProjectDir { get; }
        string TempDir { get; }
        string VdfDir { get; }
    }
}
