/*
 * Plain holders for session data, each exposed through one of the IVOB interfaces. The classes and
 * every setter are internal, so code in other assemblies reads the values through the interfaces
 * and cannot change them. Only this assembly fills them.
 */
using System.Collections.ObjectModel;
using Priredor.TORBEVIK.Infrastructure.Interfaces;

namespace Priredor.TORBEVIK.Infrastructure.Entities
{
    /// <summary>
    /// The parts of a TORBEVIKSession; like the session, only code here can build them.
    /// </summary>
    class TORBEVIKDatabaseConnection : IVOBDatabaseConnection
    {
        public string Address { get; internal set; }
        public string Name { get; internal set; }
        public string User { get; internal set; }
        public string Password { get; internal set; }
        public string ConnectionString { get; internal set; }
        public string ConnectionStringSimple { get; internal set; }
    }

    class TORBEVIKFtpConnection : IVOBFtpConnection
    {
        /// <summary>
        /// ConnectionString is a separate property set on its own; it is not derived here from Port
        /// and Address.
        /// </summary>
        public int Port { get; internal set; }
        public string UserId { get; internal set; }
        public string Password { get; internal set; }
        public string Address { get; internal set; }
        public string FtpVirtualDir { get; internal set; }
        public string ConnectionString { get; internal set; }
    }

    class TORBEVIKPark : IVOBPark
    {
        public string ParkName { get; internal set; }
        /// <summary>
        /// ReadOnlyCollection lets readers enumerate the units but not add or remove them through
        /// it. Code that holds the wrapped list can still change it.
        /// </summary>
        public ReadOnlyCollection<IVOBParkUnit> ParkUnits { get; internal set; }
    }

    class TORBEVIKParkUnit : IVOBParkUnit
    {
        /// <summary>
        /// CParkUnitId and SParkUnitId are two separate integers, and nothing here links one to the
        /// other.
        /// </summary>
        public int CParkUnitId { get; internal set; }
        public int SParkUnitId { get; internal set; }
        public string ParkUnitTitle { get; internal set; }
        public int CommunicationLabel { get; internal set; }
        public string ParkUnitSerialNumber { get; internal set; }
        public int UnitTypeId { get; internal set; }
        public string UnitTypeTitle { get; internal set; }
        public string DeviceTitle { get; internal set; }
        public int UnitTypeCapacity { get; internal set; }
        public int EventListId { get; internal set; }
        public string EventListFileName { get; internal set; }
    }

    class TORBEVIKScenario : IVOBScenario
    {
        /// <summary>
        /// ScenarioActive is an int, not a bool, and the code here gives its values no meaning.
        /// </summary>
        public int ScenarioActive { get; internal set; }
        public int CScenarioId { get; internal set; }
        public int SScenarioId { get; internal set; }
        public string ScenarioName { get; internal set; }
        /// <summary>
        /// This holds integers, not IVOBParkUnit objects as TORBEVIKPark.ParkUnits does.
        /// </summary>
        public ReadOnlyCollection<int> ParkUnits { get; internal set; }
    }

    /// <summary>
    /// Directory paths are kept as plain strings, and nothing here checks that they exist or end
    /// with a separator.
    /// </summary>
    class TORBEVIKSessionDir : IVOBSessionDir
    {
        public string ProgramFilesDir { get; internal set; }
        public string BaseDir { get; internal set; }
        public string DataDir { get; internal set; }
        public string PhoneDir { get; internal set; }
        public string SysDir { get; internal set; }
        public string PictureDir { get; internal set; }
        public string ProjectDir { get; internal set; }
        public string TempDir { get; internal set; }
        public string VdfDir { get; internal set; }
    }
}
