// Stand-in for the dataprovider server's database: the data file the stand-in serves, read and
// written as DataContract XML of 008's contract objects.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;

namespace Suite.Stubs.DataProvider
{
    [DataContract(Namespace = "")]
    public class DataProviderData
    {
        [DataMember] public List<ContractUser> Users { get; set; } = new List<ContractUser>();

        [DataMember] public List<ContractParkUnit> ParkUnits { get; set; } = new List<ContractParkUnit>();

        [DataMember] public List<ReportProfileEntry> ReportProfiles { get; set; } = new List<ReportProfileEntry>();

        [DataMember] public List<ModuleAccessEntry> ModuleAccess { get; set; } = new List<ModuleAccessEntry>();

        [DataMember] public ContractLaPMGenerelStatus GenerelStatus { get; set; }

        [DataMember] public List<ContractLaPMNotificationUser> NotificationUsers { get; set; } = new List<ContractLaPMNotificationUser>();

        [DataMember] public List<ContractLaPMInconsistency> Inconsistencies { get; set; } = new List<ContractLaPMInconsistency>();

        [DataMember] public List<ContractLaPMConfigurationLog> ConfigurationLogs { get; set; } = new List<ContractLaPMConfigurationLog>();

        public static DataProviderData Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (DataProviderData)new DataContractSerializer(typeof(DataProviderData)).ReadObject(stream);
            }
        }

        public void Save(string path)
        {
            using (var stream = File.Create(path))
            {
                new DataContractSerializer(typeof(DataProviderData)).WriteObject(stream, this);
            }
        }
    }

    /// <summary>
    /// A report profile, the users who hold it and the park units it covers.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ReportProfileEntry
    {
        [DataMember] public ContractReportProfile Profile { get; set; }

        [DataMember] public List<int> UserIds { get; set; } = new List<int>();

        [DataMember] public List<int> ParkUnitIds { get; set; } = new List<int>();
    }

    /// <summary>
    /// The users who may open a module.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ModuleAccessEntry
    {
        [DataMember] public int ModuleId { get; set; }

        [DataMember] public List<int> UserIds { get; set; } = new List<int>();
    }
}
