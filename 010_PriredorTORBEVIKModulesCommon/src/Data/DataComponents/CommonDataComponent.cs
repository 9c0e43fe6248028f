/*
 * Wraps a client channel to the remote common service for one address. The constructor builds the
 * channel through ServiceAgentLocator and registers translators for users, park units and report
 * profiles. Each query then calls the service and converts every returned contract object into a
 * client entity through that translator. The channel and translator are set up once and shared by
 * all calls, so the queries can run in any order after construction. Results are new lists in the
 * order the service returned them.
 */
using System;
using System.Collections.Generic;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Interfaces.Common;
using Priredor.TORBEVIK.Modules.Common.Data.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Data.ServiceAgents;
using Priredor.TORBEVIK.Modules.Common.EntityTranslators;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Services;

namespace Priredor.TORBEVIK.Modules.Common.Data.DataComponents
{
    public class CommonDataComponent : ICommonDataComponent
    {
        /// <summary>
        /// Filled only in the constructor; only the User, ParkUnit and ReportProfile conversions
        /// are registered.
        /// </summary>
        private IEntityTranslatorService translator;
        private ClientChannelWrapper<IContractCommonService> serviceClient;

        public CommonDataComponent(string ipAddress)
        {
            CreateServiceClient(ipAddress);

            translator = new EntityTranslatorService();
            translator.RegisterEntityTranslator(new UserTranslator());
            translator.RegisterEntityTranslator(new ParkUnitTranslator());
            translator.RegisterEntityTranslator(new ReportProfileTranslator());
        }

        public bool IsAlive()
        {
            // ClientChannelTweaker gets the channel and a 10-second TimeSpan for the length of
            // this call only. It is disposed when the block exits, even if the call throws.
            using (new ClientChannelTweaker(serviceClient.Channel, new TimeSpan(0, 0, 0, 10)))
            {
                return serviceClient.Service.IsAlive();
            }
        }

        public List<User> GetUsers()
        {
            ContractUser[] users = serviceClient.Service.GetUsers();

            List<User> result = new List<User>();
            // An empty array from the service gives an empty list, but a null array makes the
            // foreach throw.
            foreach (ContractUser user in users)
            {
                result.Add(translator.Translate<User>(user));
            }
            return result;
        }

        public List<ParkUnit> GetParkUnits()
        {
            ContractParkUnit[] parkUnits = serviceClient.Service.GetParkUnits();

            List<ParkUnit> result = new List<ParkUnit>();
            foreach (ContractParkUnit parkUnit in parkUnits)
            {
                result.Add(translator.Translate<ParkUnit>(parkUnit));
            }

            return result;
        }

        public List<ParkUnit> GetParkUnits(int userId, int reportProfileId)
        {
            // Same translation loop as the parameterless overload, but the service filters the
            // units by user and report profile.
            ContractParkUnit[] parkUnits = serviceClient.Service.GetParkUnits(userId, reportProfileId);

            List<ParkUnit> result = new List<ParkUnit>();
            foreach (ContractParkUnit parkUnit in parkUnits)
            {
                result.Add(translator.Translate<ParkUnit>(parkUnit));
            }

            return result;

        }

        public List<ReportProfile> GetReportProfiles(int userId)
        {
            ContractReportProfile[] reportProfiles = serviceClient.Service.GetReportProfiles(userId);

            List<ReportProfile> result = new List<ReportProfile>();
            foreach (ContractReportProfile reportProfile in reportProfiles)
            {
                result.Add(translator.Translate<ReportProfile>(reportProfile));
            }
            return result;            
        }

        public bool HasModuleAccess(int moduleId, int userId)
        {
            // Passed straight through with no translation or caching, so every call is a remote
            // round trip.
            return serviceClient.Service.HasModuleAccess(moduleId, userId);
        }

        /// <summary>
        /// Called only from the constructor, so serviceClient is set before any query can run.
        /// </summary>
        private void CreateServiceClient(string ipAddress)
        {
            serviceClient = ServiceAgentLocator.CreateServiceInstance<IContractCommonService>(ipAddress);
        }
        
    }
}
