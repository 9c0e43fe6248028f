/*
 * Declares the WCF contract for directory-backed security. Authenticate takes a domain, a user
 * name and a password and returns nothing, so a failure can only reach the caller as a fault.
 * Users are looked up by id, by name or by group membership, and the sync operations take at most
 * one user id.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Entities.Security;

namespace Priredor.TORBEVIK.Contracts.Interfaces
{
    #region Service Contract : IContractSecurityService

    [ServiceContract]
    public interface IContractSecurityService
    {
        //
        // Authentication
        //
        [OperationContract]
        void Authenticate(string domainName, string userName, string password);
        
        //
        // Users
        //
        [OperationContract]
        ContractDSUser GetUserByUserID(string userID);

        [OperationContract]
        ContractDSUser GetUserByUserName(string userName);
    
        [OperationContract]
        List<ContractDSUser> GetUsersInGroup(string groupName);
    
        [OperationContract]
        void SyncUser(string userID);

        [OperationContract]
        void SyncAllUsers();    
    }

    #endregion Service Contract : IContractSecurityService
}
