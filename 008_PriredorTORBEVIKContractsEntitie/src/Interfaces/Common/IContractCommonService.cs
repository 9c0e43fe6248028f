/*
 * Declares the WCF service contract for shared lookups used across modules. It covers the version
 * a module requires, a liveness check, users, park units (all of them, or filtered by a user and a
 * report profile), a user's report profiles, and module access checks. Every member is an
 * operation that a client calls over a WCF channel.
 */
using System;
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Interfaces.Common
{
    #region Service Contract :  CommonService

    [ServiceContract]
    public interface IContractCommonService
    {
        //
        // Version
        //
        [OperationContract]
        ContractVersionRequired VersionRequered(int moduleId);

        //
        // Alive
        //
        [OperationContract]
        bool IsAlive();

        //
        // Users
        //
        [OperationContract]
        ContractUser[] GetUsers();

        //
        // Park Units
        //
        [OperationContract(Name = "GetParkUnits")]
        ContractParkUnit[] GetParkUnits();

        /// <summary>
        /// WCF does not allow two operations with the same name, so both GetParkUnits overloads set
        /// Name explicitly. The names on the wire differ, while C# callers still see one overloaded
        /// method.
        /// </summary>
        [OperationContract(Name = "GetParkUnitsByProfileId")]
        ContractParkUnit[] GetParkUnits(int userId, int reportProfileId);

        //
        // Report Profiles
        //
        [OperationContract]
        ContractReportProfile[] GetReportProfiles(int usedId);


        //
        // Modules
        //
        [OperationContract]
        bool HasModuleAccess(int moduleId, int userId);

    }
    #endregion Service Contract :  CommonService
}
