/*
 * Exposes the load-and-power queries to the presentation layer and takes the turbine's IP address
 * on every call. Each method builds a fresh data component for that address. No client or
 * translator is kept between calls, so consecutive calls may target different turbines.
 */
using System.Collections.Generic;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.LoadAndPower.Business.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Data.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;
using Priredor.TORBEVIK.Modules.LoadAndPower.Data.DataComponents;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Business.Services
{
    public class LoadAndPowerService : ILoadAndPowerService
    {
        /// <summary>
        /// The new component opens a service client and registers all translators before its single
        /// request, so every call pays that setup cost.
        /// </summary>
        public LAPGenerelStatus GetGenerelStatus(string ipAddress)
        {
            ILoadAndPowerDataComponent loadAndPowerDataComponent = new LoadAndPowerDataComponent(ipAddress);
            return loadAndPowerDataComponent.GetGenerelStatus();
        }

        public List<LAPNotificationUser> GetNotificationUserList(string ipAddress)
        {
            ILoadAndPowerDataComponent loadAndPowerDataComponent = new LoadAndPowerDataComponent(ipAddress);
            return loadAndPowerDataComponent.GetNotificationUserList();
        }

        public List<LAPInconsistency> GetInconsistencyList(string ipAddress)
        {
            ILoadAndPowerDataComponent loadAndPowerDataComponent = new LoadAndPowerDataComponent(ipAddress);
            return loadAndPowerDataComponent.GetInconsistencyList();
        }

        public List<LAPConfigurationLog> GetConfigurationLogList(string ipAddress, OptionTypes option)
        {
            ILoadAndPowerDataComponent loadAndPowerDataComponent = new LoadAndPowerDataComponent(ipAddress);
            return loadAndPowerDataComponent.GetConfigurationLogList(option);
        }
    }
}
