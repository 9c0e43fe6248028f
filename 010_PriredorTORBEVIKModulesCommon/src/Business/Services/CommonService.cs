/*
 * Stateless facade over CommonDataComponent. Each method builds a new data component for the given
 * address, which opens a fresh service client and translator set, and then forwards one call.
 * Nothing is cached between calls, so every call pays the channel setup cost and the address may
 * differ per call.
 */
using System.Collections.Generic;
using Priredor.TORBEVIK.Modules.Common.Business.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Data.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Data.DataComponents;
using Priredor.TORBEVIK.Modules.Common.Entities;


namespace Priredor.TORBEVIK.Modules.Common.Business.Services
{
    public class CommonService : ICommonService
    {
        public List<User> GetUsers(string ipAddress)
        {
            ICommonDataComponent dataComponent = new CommonDataComponent(ipAddress);
            return dataComponent.GetUsers();
        }

        public List<ParkUnit> GetParkUnits(string ipAddress)
        {
            ICommonDataComponent dataComponent = new CommonDataComponent(ipAddress);
            return dataComponent.GetParkUnits();
        }

        public List<ParkUnit> GetParkUnits(string ipAddress, int userId, int reportProfileId)
        {
            ICommonDataComponent dataComponent = new CommonDataComponent(ipAddress);
            return dataComponent.GetParkUnits(userId, reportProfileId);
        }

        public List<ReportProfile> GetReportProfiles(string ipAddress, int userId)
        {
            ICommonDataComponent dataComponent = new CommonDataComponent(ipAddress);
            return dataComponent.GetReportProfiles(userId);
        }

        public bool IsAlive(string ipAddress)
        {
            ICommonDataComponent dataComponent = new CommonDataComponent(ipAddress);
            return dataComponent.IsAlive();
        }

        /// <summary>
        /// The remote service decides access, and its answer is returned unchanged.
        /// </summary>
        public bool HasModuleAccess(string ipAddress, int moduleId, int userId)
        {
            ICommonDataComponent dataComponent = new CommonDataComponent(ipAddress);
            return dataComponent.HasModuleAccess(moduleId, userId);
        }
    }
}
