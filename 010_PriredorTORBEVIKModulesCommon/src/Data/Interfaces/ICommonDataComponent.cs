/*
 * The same queries as ICommonService but without the address, which CommonDataComponent fixes when
 * it is constructed.
 */
using System.Collections.Generic;
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.Data.Interfaces
{
    public interface ICommonDataComponent
    {
        bool IsAlive();
        
        bool HasModuleAccess(int moduleId, int userId);
        List<User> GetUsers();
        List<ParkUnit> GetParkUnits();
        List<ParkUnit> GetParkUnits(int userId, int reportProfileId);
        List<ReportProfile> GetReportProfiles(int userId);
    }
}
