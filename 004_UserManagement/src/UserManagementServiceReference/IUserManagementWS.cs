namespace UserManagement.UserManagementServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UserManagementServiceReference.IUserManagementWS")]
    public interface IUserManagementWS {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/Login", ReplyAction="http://tempuri.org/IUserManagementWS/LoginResponse")]
        UserManagement.UserManagementServiceReference.LoginResult Login(string userName, string password, string dongleCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/LoginManageSelf", ReplyAction="http://tempuri.org/IUserManagementWS/LoginManageSelfResponse")]
        UserManagement.UserManagementServiceReference.LoginResult LoginManageSelf(string userName, string password, string dongleCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetVersion", ReplyAction="http://tempuri.org/IUserManagementWS/GetVersionResponse")]
        int GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/KeepAlive", ReplyAction="http://tempuri.org/IUserManagementWS/KeepAliveResponse")]
        bool KeepAlive();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/Logout", ReplyAction="http://tempuri.org/IUserManagementWS/LogoutResponse")]
        void Logout(System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetTorbevikUser", ReplyAction="http://tempuri.org/IUserManagementWS/GetTorbevikUserResponse")]
        UserManagement.UserManagementServiceReference.TORBEVIKUser GetTorbevikUser(int userId, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetTorbevikUserByInit", ReplyAction="http://tempuri.org/IUserManagementWS/GetTorbevikUserByInitResponse")]
        UserManagement.UserManagementServiceReference.TORBEVIKUser GetTorbevikUserByInit(string userInit, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetAllTorbevikUsers", ReplyAction="http://tempuri.org/IUserManagementWS/GetAllTorbevikUsersResponse")]
        System.Collections.Generic.Dictionary<int, UserManagement.UserManagementServiceReference.TORBEVIKUser> GetAllTorbevikUsers(System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetUnmigratedTorbevikUsers", ReplyAction="http://tempuri.org/IUserManagementWS/GetUnmigratedTorbevikUsersResponse")]
        System.Collections.Generic.Dictionary<int, UserManagement.UserManagementServiceReference.TORBEVIKUser> GetUnmigratedTorbevikUsers(System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetTorbevikUsersByRole", ReplyAction="http://tempuri.org/IUserManagementWS/GetTorbevikUsersByRoleResponse")]
        System.Collections.Generic.Dictionary<int, UserManagement.UserManagementServiceReference.TORBEVIKUser> GetTorbevikUsersByRole(int roleId, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/UpdateTorbevikUserInformation", ReplyAction="http://tempuri.org/IUserManagementWS/UpdateTorbevikUserInformationResponse")]
        UserManagement.UserManagementServiceReference.UpdateUserResult UpdateTorbevikUserInformation(UserManagement.UserManagementServiceReference.TORBEVIKUser originalUser, UserManagement.UserManagementServiceReference.TORBEVIKUser modifiedUser, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/UpdateTorbevikUserRoles", ReplyAction="http://tempuri.org/IUserManagementWS/UpdateTorbevikUserRolesResponse")]
        UserManagement.UserManagementServiceReference.UpdateUserResult UpdateTorbevikUserRoles(UserManagement.UserManagementServiceReference.TORBEVIKUser originalUser, UserManagement.UserManagementServiceReference.TORBEVIKUser modifiedUser, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/SetUserPassword", ReplyAction="http://tempuri.org/IUserManagementWS/SetUserPasswordResponse")]
        UserManagement.UserManagementServiceReference.SetPasswordResult SetUserPassword(UserManagement.UserManagementServiceReference.TORBEVIKUser torbevikUser, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/SetTorbevikUserPassword", ReplyAction="http://tempuri.org/IUserManagementWS/SetTorbevikUserPasswordResponse")]
        UserManagement.UserManagementServiceReference.SetPasswordResult SetTorbevikUserPassword(UserManagement.UserManagementServiceReference.TORBEVIKUser torbevikUser, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/ChangeUserPassword", ReplyAction="http://tempuri.org/IUserManagementWS/ChangeUserPasswordResponse")]
        UserManagement.UserManagementServiceReference.SetPasswordResult ChangeUserPassword(UserManagement.UserManagementServiceReference.TORBEVIKUser torbevikUser, string oldPassword, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/CreateUser", ReplyAction="http://tempuri.org/IUserManagementWS/CreateUserResponse")]
        UserManagement.UserManagementServiceReference.CreateUserResult CreateUser(UserManagement.UserManagementServiceReference.TORBEVIKUser newUser, string password, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetTorbevikRole", ReplyAction="http://tempuri.org/IUserManagementWS/GetTorbevikRoleResponse")]
        UserManagement.UserManagementServiceReference.TORBEVIKRole GetTorbevikRole(int roleId, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetAllTorbevikRoles", ReplyAction="http://tempuri.org/IUserManagementWS/GetAllTorbevikRolesResponse")]
        System.Collections.Generic.Dictionary<int, UserManagement.UserManagementServiceReference.TORBEVIKRole> GetAllTorbevikRoles(System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/UpdateTorbevikRoleInformation", ReplyAction="http://tempuri.org/IUserManagementWS/UpdateTorbevikRoleInformationResponse")]
        UserManagement.UserManagementServiceReference.UpdateRoleResult UpdateTorbevikRoleInformation(UserManagement.UserManagementServiceReference.TORBEVIKRole originalRole, UserManagement.UserManagementServiceReference.TORBEVIKRole modifiedRole, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/UpdateTorbevikRoleFeatures", ReplyAction="http://tempuri.org/IUserManagementWS/UpdateTorbevikRoleFeaturesResponse")]
        UserManagement.UserManagementServiceReference.UpdateRoleResult UpdateTorbevikRoleFeatures(UserManagement.UserManagementServiceReference.TORBEVIKRole originalRole, UserManagement.UserManagementServiceReference.TORBEVIKRole modifiedRole, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/CreateRole", ReplyAction="http://tempuri.org/IUserManagementWS/CreateRoleResponse")]
        UserManagement.UserManagementServiceReference.CreateRoleResult CreateRole(UserManagement.UserManagementServiceReference.TORBEVIKRole newRole, int roleIdToCopy, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/DeleteRole", ReplyAction="http://tempuri.org/IUserManagementWS/DeleteRoleResponse")]
        bool DeleteRole(UserManagement.UserManagementServiceReference.TORBEVIKRole deleteRole1, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetTorbevikFeature", ReplyAction="http://tempuri.org/IUserManagementWS/GetTorbevikFeatureResponse")]
        UserManagement.UserManagementServiceReference.TORBEVIKFeature GetTorbevikFeature(int featId, System.Guid sessionToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserManagementWS/GetAllTorbevikFeatures", ReplyAction="http://tempuri.org/IUserManagementWS/GetAllTorbevikFeaturesResponse")]
        System.Collections.Generic.Dictionary<int, UserManagement.UserManagementServiceReference.TORBEVIKFeature> GetAllTorbevikFeatures(System.Guid sessionToken);
    }
}
