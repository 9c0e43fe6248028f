namespace UserManagement.UserManagementServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UserManagementWSClient : System.ServiceModel.ClientBase<UserManagement.UserManagementServiceReference.IUserManagementWS>, UserManagement.UserManagementServiceReference.IUserManagementWS {
        
        public UserManagementWSClient() {
        }
        
        public UserManagementWSClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UserManagementWSClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UserManagementWSClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UserManagementWSClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public UserManagement.UserManagementServiceReference.LoginResult Login(string userName, string password, string dongleCode) {
            return base.Channel.Login(userName, password, dongleCode);
        }
        
        public UserManagement.UserManagementServiceReference.LoginResult LoginManageSelf(string userName, string password, string dongleCode) {
            return base.Channel.LoginManageSelf(userName, password, dongleCode);
        }
        
        public int GetVersion() {
            return base.Channel.GetVersion();
        }
        
        public bool KeepAlive() {
            return base.Channel.KeepAlive();
        }
        
        public void Logout(System.Guid sessionToken) {
            base.Channel.Logout(sessionToken);
        }
        
        public TORBEVIKUser GetTorbevikUser(int userId, System.Guid sessionToken) {
            return base.Channel.GetTorbevikUser(userId, sessionToken);
        }
        
        public TORBEVIKUser GetTorbevikUserByInit(string userInit, System.Guid sessionToken) {
            return base.Channel.GetTorbevikUserByInit(userInit, sessionToken);
        }
        
        public System.Collections.Generic.Dictionary<int, TORBEVIKUser> GetAllTorbevikUsers(System.Guid sessionToken) {
            return base.Channel.GetAllTorbevikUsers(sessionToken);
        }
        
        public System.Collections.Generic.Dictionary<int, TORBEVIKUser> GetUnmigratedTorbevikUsers(System.Guid sessionToken) {
            return base.Channel.GetUnmigratedTorbevikUsers(sessionToken);
        }
        
        public System.Collections.Generic.Dictionary<int, TORBEVIKUser> GetTorbevikUsersByRole(int roleId, System.Guid sessionToken) {
            return base.Channel.GetTorbevikUsersByRole(roleId, sessionToken);
        }
        
        public UserManagement.UserManagementServiceReference.UpdateUserResult UpdateTorbevikUserInformation(TORBEVIKUser originalUser, TORBEVIKUser modifiedUser, System.Guid sessionToken) {
            return base.Channel.UpdateTorbevikUserInformation(originalUser, modifiedUser, sessionToken);
        }
        
        public UserManagement.UserManagementServiceReference.UpdateUserResult UpdateTorbevikUserRoles(TORBEVIKUser originalUser, TORBEVIKUser modifiedUser, System.Guid sessionToken) {
            return base.Channel.UpdateTorbevikUserRoles(originalUser, modifiedUser, sessionToken);
        }
        
        public UserManagement.UserManagementServiceReference.SetPasswordResult SetUserPassword(TORBEVIKUser torbevikUser, string newPassword) {
            return base.Channel.SetUserPassword(torbevikUser, newPassword);
        }
        
        public UserManagement.UserManagementServiceReference.SetPasswordResult SetTorbevikUserPassword(TORBEVIKUser torbevikUser, string newPassword) {
            return base.Channel.SetTorbevikUserPassword(torbevikUser, newPassword);
        }
        
        public UserManagement.UserManagementServiceReference.SetPasswordResult ChangeUserPassword(TORBEVIKUser torbevikUser, string oldPassword, string newPassword) {
            return base.Channel.ChangeUserPassword(torbevikUser, oldPassword, newPassword);
        }
        
        public UserManagement.UserManagementServiceReference.CreateUserResult CreateUser(TORBEVIKUser newUser, string password, System.Guid sessionToken) {
            return base.Channel.CreateUser(newUser, password, sessionToken);
        }
        
        public TORBEVIKRole GetTorbevikRole(int roleId, System.Guid sessionToken) {
            return base.Channel.GetTorbevikRole(roleId, sessionToken);
        }
        
        public System.Collections.Generic.Dictionary<int, TORBEVIKRole> GetAllTorbevikRoles(System.Guid sessionToken) {
            return base.Channel.GetAllTorbevikRoles(sessionToken);
        }
        
        public UserManagement.UserManagementServiceReference.UpdateRoleResult UpdateTorbevikRoleInformation(TORBEVIKRole originalRole, TORBEVIKRole modifiedRole, System.Guid sessionToken) {
            return base.Channel.UpdateTorbevikRoleInformation(originalRole, modifiedRole, sessionToken);
        }
        
        public UserManagement.UserManagementServiceReference.UpdateRoleResult UpdateTorbevikRoleFeatures(TORBEVIKRole originalRole, TORBEVIKRole modifiedRole, System.Guid sessionToken) {
            return base.Channel.UpdateTorbevikRoleFeatures(originalRole, modifiedRole, sessionToken);
        }
        
        public UserManagement.UserManagementServiceReference.CreateRoleResult CreateRole(TORBEVIKRole newRole, int roleIdToCopy, System.Guid sessionToken) {
            return base.Channel.CreateRole(newRole, roleIdToCopy, sessionToken);
        }
        
        public bool DeleteRole(TORBEVIKRole deleteRole1, System.Guid sessionToken) {
            return base.Channel.DeleteRole(deleteRole1, sessionToken);
        }
        
        public TORBEVIKFeature GetTorbevikFeature(int featId, System.Guid sessionToken) {
            return base.Channel.GetTorbevikFeature(featId, sessionToken);
        }
        
        public System.Collections.Generic.Dictionary<int, TORBEVIKFeature> GetAllTorbevikFeatures(System.Guid sessionToken) {
            return base.Channel.GetAllTorbevikFeatures(sessionToken);
        }
    }
}
