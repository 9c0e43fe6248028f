// Stand-in for the dataprovider server's CommonService and LoadAndPowerService: 008's service
// contracts answered from the data file.
using System;
using System.Linq;
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;
using Priredor.TORBEVIK.Contracts.Interfaces;
using Priredor.TORBEVIK.Contracts.Interfaces.Common;

namespace Suite.Stubs.DataProvider
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CommonServiceStandIn : IContractCommonService
    {
        private readonly DataProviderData data;

        public CommonServiceStandIn(DataProviderData data)
        {
            this.data = data;
        }

        public ContractVersionRequired VersionRequered(int moduleId)
        {
            throw new NotSupportedException("VersionRequered is not served by this stand-in");
        }

        public bool IsAlive()
        {
            return true;
        }

        public ContractUser[] GetUsers()
        {
            return data.Users.ToArray();
        }

        public ContractParkUnit[] GetParkUnits()
        {
            return data.ParkUnits.ToArray();
        }

        public ContractParkUnit[] GetParkUnits(int userId, int reportProfileId)
        {
            var unitIds = data.ReportProfiles
                .Where(p => p.Profile.Id == reportProfileId && p.UserIds.Contains(userId))
                .SelectMany(p => p.ParkUnitIds);
            return data.ParkUnits.Where(u => unitIds.Contains(u.Id)).ToArray();
        }

        public ContractReportProfile[] GetReportProfiles(int usedId)
        {
            return data.ReportProfiles.Where(p => p.UserIds.Contains(usedId)).Select(p => p.Profile).ToArray();
        }

        public bool HasModuleAccess(int moduleId, int userId)
        {
            return data.ModuleAccess.Any(m => m.ModuleId == moduleId && m.UserIds.Contains(userId));
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LoadAndPowerServiceStandIn : IContractLoadAndPowerService
    {
        private readonly DataProviderData data;

        public LoadAndPowerServiceStandIn(DataProviderData data)
        {
            this.data = data;
        }

        public ContractLaPMGenerelStatus GetLaPMGenerelStatus()
        {
            return data.GenerelStatus;
        }

        public ContractLaPMNotificationUser[] GetLaPMNotificationUserList()
        {
            return data.NotificationUsers.ToArray();
        }

        public ContractLaPMInconsistency[] GetLaPMInconsistencyList()
        {
            return data.Inconsistencies.ToArray();
        }

        /// <summary>
        /// Latest is the newest log of each park unit and source, Historic every older one, All both.
        /// </summary>
        public ContractLaPMConfigurationLog[] GetLaPMConfigurationLogList(ContractOptionType option)
        {
            var latest = data.ConfigurationLogs
                .GroupBy(l => new { UnitId = l.ParkUnit == null ? 0 : l.ParkUnit.Id, l.Source })
                .Select(g => g.OrderByDescending(l => l.TimeStamp).First())
                .ToList();

            switch (option)
            {
                case ContractOptionType.Latest:
                    return data.ConfigurationLogs.Where(latest.Contains).ToArray();
                case ContractOptionType.Historic:
                    return data.ConfigurationLogs.Where(l => !latest.Contains(l)).ToArray();
                default:
                    return data.ConfigurationLogs.ToArray();
            }
        }
    }
}
