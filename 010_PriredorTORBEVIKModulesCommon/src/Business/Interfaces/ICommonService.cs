/*
 * Queries against the common remote service. Each method takes the address of the server to call,
 * so one instance can serve several servers.
 */
using Priredor.TORBEVIK.Modules.Common.Entities;
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Modules.Common.Business.Interfaces
{
    public interface ICommonService
    {
        bool IsAlive(string ipAddress);
        
        bool HasModuleAccess(string ipAddress, int moduleId, int userId);
        List<User> GetUsers(string ipAddress);
        List<ParkUnit> GetParkUnits(string ipAddress);
        List<ParkUnit> GetParkUnits(string ipAddress, int userId, int reportProfileId);
        List<ReportProfile> GetReportProfiles(string ipAddress, int userId);
    }
}
