/*
 * Data-access contract bound to one turbine: no method takes an address, and the implementation
 * shown receives it in its constructor.
 */
using System.Collections.Generic;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Data.Interfaces
{
    internal interface ILoadAndPowerDataComponent
    {
        LAPGenerelStatus GetGenerelStatus();

        List<LAPNotificationUser> GetNotificationUserList();

        List<LAPInconsistency> GetInconsistencyList();

        List<LAPConfigurationLog> GetConfigurationLogList(OptionTypes option);
    }
}
