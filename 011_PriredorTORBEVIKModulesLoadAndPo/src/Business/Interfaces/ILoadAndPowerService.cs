/*
 * Business-level contract for the load-and-power queries; every method takes the target turbine's
 * IP address, so an implementation needs no per-turbine state.
 */
using System.Collections.Generic;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Business.Interfaces
{
    public interface ILoadAndPowerService
    {
        LAPGenerelStatus GetGenerelStatus(string ipAddress);

        List<LAPNotificationUser> GetNotificationUserList(string ipAddress);

        List<LAPInconsistency> GetInconsistencyList(string ipAddress);

        List<LAPConfigurationLog> GetConfigurationLogList(string ipAddress, OptionTypes option);
    }
}
