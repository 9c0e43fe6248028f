/*
 * Fetches load-and-power data from the remote service at one IP address and turns the contract
 * objects it returns into module entities. The constructor opens the service client and fills a
 * translator registry. Every getter makes one service call and passes each returned contract
 * through that registry. Neither field changes after construction, so one instance can serve
 * several calls against the same address.
 */
using System.Collections.Generic;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;
using Priredor.TORBEVIK.Contracts.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Services;
using Priredor.TORBEVIK.Modules.Common.Data.ServiceAgents;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.EntityTranslators;
using Priredor.TORBEVIK.Modules.LoadAndPower.Data.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;
using Priredor.TORBEVIK.Modules.LoadAndPower.EntityTranslators;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Data.DataComponents
{
    internal class LoadAndPowerDataComponent : ILoadAndPowerDataComponent
    {
        /// <summary>
        /// Filled once in the constructor; every Translate call below resolves through this
        /// registry.
        /// </summary>
        private IEntityTranslatorService translator;
        private ClientChannelWrapper<IContractLoadAndPowerService> serviceClient;

        /// <summary>
        /// Both fields are set here and never reassigned, so every getter relies on this
        /// constructor having completed. The registered translators cover the four fetched entity
        /// types plus sectors, users and park units.
        /// </summary>
        public LoadAndPowerDataComponent(string ipAddress)
        {
            this.CreateServiceClient(ipAddress);

            this.translator = new EntityTranslatorService();
            this.translator.RegisterEntityTranslator(new LAPGenerelStatusTranslator());
            this.translator.RegisterEntityTranslator(new LAPConfigurationLogTranslator());
            this.translator.RegisterEntityTranslator(new LAPInconsistencyTranslator());
            this.translator.RegisterEntityTranslator(new LAPNotificationUserTranslator());
            this.translator.RegisterEntityTranslator(new LAPSectorTranslator());
            this.translator.RegisterEntityTranslator(new UserTranslator());
            this.translator.RegisterEntityTranslator(new ParkUnitTranslator());
        }

        public LAPGenerelStatus GetGenerelStatus()
        {
            ContractLaPMGenerelStatus contractStatus = this.serviceClient.Service.GetLaPMGenerelStatus();

            return this.translator.Translate<LAPGenerelStatus>(contractStatus);            
        }

        /// <summary>
        /// Translates item by item in the order the service returned them. An empty array yields an
        /// empty list; the array must not be null, since the foreach dereferences it.
        /// </summary>
        public List<LAPNotificationUser> GetNotificationUserList()
        {
            ContractLaPMNotificationUser[] contractNotificationUserList = this.serviceClient.Service.GetLaPMNotificationUserList();

            List<LAPNotificationUser> notificationUserList = new List<LAPNotificationUser>();

            foreach (var contractNotificationUser in contractNotificationUserList)
            {
                notificationUserList.Add(this.translator.Translate<LAPNotificationUser>(contractNotificationUser));
            }

            return notificationUserList;    
        }

        public List<LAPInconsistency> GetInconsistencyList()
        {
            ContractLaPMInconsistency[] contractInconsistencyList = this.serviceClient.Service.GetLaPMInconsistencyList();

            List<LAPInconsistency> inconsistencyList = new List<LAPInconsistency>();

            foreach (var contractInconsistency in contractInconsistencyList)
            {
                inconsistencyList.Add(this.translator.Translate<LAPInconsistency>(contractInconsistency));
            }

            return inconsistencyList;    
        }

        /// <summary>
        /// The option is passed to the service call as the contract option of the same value; the
        /// result is translated like the other lists.
        /// </summary>
        public List<LAPConfigurationLog> GetConfigurationLogList(OptionTypes option)
        {
            ContractLaPMConfigurationLog[] contractConfigurationLogList = this.serviceClient.Service.GetLaPMConfigurationLogList((ContractOptionType)option);

            List<LAPConfigurationLog> configurationLogList = new List<LAPConfigurationLog>();

            foreach (var contractConfigurationLog in contractConfigurationLogList)
            {
                configurationLogList.Add(this.translator.Translate<LAPConfigurationLog>(contractConfigurationLog));
            }

            return configurationLogList;
        }

        /// <summary>
        /// Delegates to ServiceAgentLocator; the wrapper's Service property is the channel every
        /// getter calls.
        /// </summary>
        private void CreateServiceClient(string ipAddress)
        {
            this.serviceClient = ServiceAgentLocator.CreateServiceInstance<IContractLoadAndPowerService>(ipAddress);
        }
    }
}
