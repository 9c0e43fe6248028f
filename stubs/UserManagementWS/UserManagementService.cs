// Stand-in for the UserManagementWS server's service: 004's IUserManagementWS answered from the data
// file's users, roles and features, and from the calls before.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using UserManagement.UserManagementServiceReference;

namespace Suite.Stubs.UserManagementWS
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UserManagementService : IUserManagementWS
    {
        /// <summary>
        /// Below 3, so 004 stays on the UserManagementWS endpoint.
        /// </summary>
        private const int Version = 2;

        private readonly UserManagementData data;

        /// <summary>
        /// The user id of each session token.
        /// </summary>
        private readonly Dictionary<Guid, int> sessions = new Dictionary<Guid, int>();

        public UserManagementService(UserManagementData data)
        {
            this.data = data;
        }

        #region Sessions

        public LoginResult Login(string userName, string password, string dongleCode)
        {
            return LogIn(userName, password, true);
        }

        public LoginResult LoginManageSelf(string userName, string password, string dongleCode)
        {
            return LogIn(userName, password, false);
        }

        /// <summary>
        /// The administration needs a role flagged admin; a user flagged changepassword gets no session.
        /// </summary>
        private LoginResult LogIn(string userName, string password, bool administration)
        {
            var account = data.Find(userName);
            if (account == null || account.Password != password || !account.User.Enabled)
                return new LoginResult { ResultCode = LoginResult.LoginResults.LoginFailed };
            var roleIds = account.User.TorbevikRoles.Select(r => r.RoleId).ToList();
            if (administration && !roleIds.Any(data.AdminRoles.Contains))
                return new LoginResult { ResultCode = LoginResult.LoginResults.InsufficientPrivileges };
            if (account.MustChangePassword)
                return new LoginResult { ResultCode = LoginResult.LoginResults.NeedPasswordChange };

            var token = Guid.NewGuid();
            sessions[token] = account.User.UserId;
            account.User.LastLoginDate = DateTime.Now;
            return new LoginResult { ResultCode = LoginResult.LoginResults.LoginOk, SessionToken = token, IsRoleAdmin = roleIds.Any(data.RoleAdminRoles.Contains) };
        }

        public int GetVersion()
        {
            return Version;
        }

        public bool KeepAlive()
        {
            return true;
        }

        public void Logout(Guid sessionToken)
        {
            sessions.Remove(sessionToken);
        }

        private bool Known(Guid sessionToken)
        {
            return sessions.ContainsKey(sessionToken);
        }

        /// <summary>
        /// The stored item with this id, or null for an unknown id or session token.
        /// </summary>
        private T Stored<T>(Dictionary<int, T> items, int id, Guid sessionToken) where T : class
        {
            T item;
            return Known(sessionToken) && items.TryGetValue(id, out item) ? item : null;
        }

        private Dictionary<int, T> All<T>(Dictionary<int, T> items, Guid sessionToken)
        {
            return Known(sessionToken) ? new Dictionary<int, T>(items) : null;
        }

        #endregion

        #region Users

        public TORBEVIKUser GetTorbevikUser(int userId, Guid sessionToken)
        {
            var account = Stored(data.Accounts, userId, sessionToken);
            return account == null ? null : Answer(account.User);
        }

        public TORBEVIKUser GetTorbevikUserByInit(string userInit, Guid sessionToken)
        {
            var account = Known(sessionToken) ? data.Find(userInit) : null;
            return account == null ? null : Answer(account.User);
        }

        public Dictionary<int, TORBEVIKUser> GetAllTorbevikUsers(Guid sessionToken)
        {
            return Users(sessionToken, a => true);
        }

        public Dictionary<int, TORBEVIKUser> GetUnmigratedTorbevikUsers(Guid sessionToken)
        {
            return Users(sessionToken, a => !a.Migrated);
        }

        public Dictionary<int, TORBEVIKUser> GetTorbevikUsersByRole(int roleId, Guid sessionToken)
        {
            return Users(sessionToken, a => a.User.TorbevikRoles.Any(r => r.RoleId == roleId));
        }

        private Dictionary<int, TORBEVIKUser> Users(Guid sessionToken, Func<Account, bool> predicate)
        {
            return Known(sessionToken) ? data.Accounts.Values.Where(predicate).ToDictionary(a => a.User.UserId, a => Answer(a.User)) : null;
        }

        /// <summary>
        /// A user who does not override the access level has the highest of the roles' levels.
        /// </summary>
        private static TORBEVIKUser Answer(TORBEVIKUser user)
        {
            if (!user.UserOverrideAccessLevel)
                user.UserAccessLevelId = user.TorbevikRoles.Select(r => r.RoleAccessLevelId).DefaultIfEmpty().Max();
            return user;
        }

        public UpdateUserResult UpdateTorbevikUserInformation(TORBEVIKUser originalUser, TORBEVIKUser modifiedUser, Guid sessionToken)
        {
            var account = Stored(data.Accounts, originalUser.UserId, sessionToken);
            if (account == null)
                return new UpdateUserResult { ResultCode = UpdateUserResult.UpdateUserResults.UpdateFailed };
            var holder = data.Find(modifiedUser.UserName);
            if (string.IsNullOrEmpty(modifiedUser.UserName) || (holder != null && holder != account))
                return new UpdateUserResult { ResultCode = UpdateUserResult.UpdateUserResults.InvalidField, InvalidField = TORBEVIKUser.UserFields.UserName };

            var user = account.User;
            user.UserName = modifiedUser.UserName;
            user.UserFirstName = modifiedUser.UserFirstName;
            user.UserSurName = modifiedUser.UserSurName;
            user.UserOrganisation = modifiedUser.UserOrganisation;
            user.UserEmail = modifiedUser.UserEmail;
            user.UserAccessLevelId = modifiedUser.UserAccessLevelId;
            user.UserOverrideAccessLevel = modifiedUser.UserOverrideAccessLevel;
            return new UpdateUserResult { ResultCode = UpdateUserResult.UpdateUserResults.UpdateOk };
        }

        public UpdateUserResult UpdateTorbevikUserRoles(TORBEVIKUser originalUser, TORBEVIKUser modifiedUser, Guid sessionToken)
        {
            var account = Stored(data.Accounts, originalUser.UserId, sessionToken);
            var roles = RolesOf(modifiedUser);
            if (account == null || roles == null)
                return new UpdateUserResult { ResultCode = UpdateUserResult.UpdateUserResults.UpdateFailed };
            account.User.TorbevikRoles = roles;
            return new UpdateUserResult { ResultCode = UpdateUserResult.UpdateUserResults.UpdateOk };
        }

        public CreateUserResult CreateUser(TORBEVIKUser newUser, string password, Guid sessionToken)
        {
            var roles = RolesOf(newUser);
            string refusal = !Known(sessionToken) ? "Not logged in."
                : string.IsNullOrEmpty(newUser.UserName) ? "The user has no initials."
                : data.Find(newUser.UserName) != null ? "A user with the initials " + newUser.UserName + " exists."
                : roles == null ? "Unknown role." : null;
            if (refusal != null)
                return new CreateUserResult { ResultCode = CreateUserResult.CreateUserResults.CreateFailed, Message = refusal };

            newUser.UserId = NewId(newUser.UserId, data.Accounts.Keys);
            newUser.TorbevikRoles = roles;
            newUser.Enabled = true;
            newUser.LastLoginDate = null;
            data.Accounts[newUser.UserId] = new Account { User = newUser, Password = password, Migrated = true };
            return new CreateUserResult { ResultCode = CreateUserResult.CreateUserResults.CreatedOk };
        }

        private TORBEVIKRole[] RolesOf(TORBEVIKUser user)
        {
            return UserManagementData.Resolve((user.TorbevikRoles ?? new TORBEVIKRole[0]).Select(r => r.RoleId), data.Roles);
        }

        /// <summary>
        /// The id the caller proposes when it is free, else the next after the highest.
        /// </summary>
        private static int NewId(int proposed, ICollection<int> used)
        {
            return proposed > 0 && !used.Contains(proposed) ? proposed : used.DefaultIfEmpty().Max() + 1;
        }

        #endregion

        #region Passwords

        public SetPasswordResult SetUserPassword(TORBEVIKUser torbevikUser, string newPassword)
        {
            return SetPassword(data.Find(torbevikUser.UserName), newPassword);
        }

        public SetPasswordResult SetTorbevikUserPassword(TORBEVIKUser torbevikUser, string newPassword)
        {
            return SetPassword(data.Find(torbevikUser.UserName), newPassword);
        }

        public SetPasswordResult ChangeUserPassword(TORBEVIKUser torbevikUser, string oldPassword, string newPassword)
        {
            var account = data.Find(torbevikUser.UserName);
            if (account == null || account.Password != oldPassword)
                return new SetPasswordResult { ResultCode = SetPasswordResult.SetPasswordResults.Error, Message = "Unknown user or wrong password." };
            return SetPassword(account, newPassword);
        }

        private static SetPasswordResult SetPassword(Account account, string newPassword)
        {
            if (account == null)
                return new SetPasswordResult { ResultCode = SetPasswordResult.SetPasswordResults.WriteFailed, Message = "Unknown user." };
            account.Password = newPassword;
            account.MustChangePassword = false;
            return new SetPasswordResult { ResultCode = SetPasswordResult.SetPasswordResults.Ok };
        }

        #endregion

        #region Roles

        public TORBEVIKRole GetTorbevikRole(int roleId, Guid sessionToken)
        {
            return Stored(data.Roles, roleId, sessionToken);
        }

        public Dictionary<int, TORBEVIKRole> GetAllTorbevikRoles(Guid sessionToken)
        {
            return All(data.Roles, sessionToken);
        }

        /// <summary>
        /// Name, description and access level; a locked role keeps them.
        /// </summary>
        public UpdateRoleResult UpdateTorbevikRoleInformation(TORBEVIKRole originalRole, TORBEVIKRole modifiedRole, Guid sessionToken)
        {
            var role = Stored(data.Roles, originalRole.RoleId, sessionToken);
            if (role == null || role.Locked)
                return new UpdateRoleResult { ResultCode = UpdateRoleResult.UpdateRoleResults.UpdateFailed };
            var invalid = InvalidField(modifiedRole, role.RoleId);
            if (invalid != null)
                return new UpdateRoleResult { ResultCode = UpdateRoleResult.UpdateRoleResults.InvalidField, InvalidField = invalid.Value };

            role.RoleName = modifiedRole.RoleName;
            role.RoleDescription = modifiedRole.RoleDescription;
            role.RoleAccessLevelId = modifiedRole.RoleAccessLevelId;
            return new UpdateRoleResult { ResultCode = UpdateRoleResult.UpdateRoleResults.UpdateOk };
        }

        public UpdateRoleResult UpdateTorbevikRoleFeatures(TORBEVIKRole originalRole, TORBEVIKRole modifiedRole, Guid sessionToken)
        {
            var role = Stored(data.Roles, originalRole.RoleId, sessionToken);
            var features = FeaturesOf(modifiedRole);
            if (role == null || features == null)
                return new UpdateRoleResult { ResultCode = UpdateRoleResult.UpdateRoleResults.UpdateFailed };
            role.TorbevikFeatures = features;
            return new UpdateRoleResult { ResultCode = UpdateRoleResult.UpdateRoleResults.UpdateOk };
        }

        /// <summary>
        /// The new role takes the features of the role roleIdToCopy names, or else its own.
        /// </summary>
        public CreateRoleResult CreateRole(TORBEVIKRole newRole, int roleIdToCopy, Guid sessionToken)
        {
            var copied = Stored(data.Roles, roleIdToCopy, sessionToken);
            if (!Known(sessionToken) || (roleIdToCopy != 0 && copied == null))
                return new CreateRoleResult { ResultCode = CreateRoleResult.CreateRoleResults.CreateFailed };
            if (data.Roles.Values.Any(r => SameName(r, newRole)))
                return new CreateRoleResult { ResultCode = CreateRoleResult.CreateRoleResults.RoleExists };
            var invalid = InvalidField(newRole, 0);
            if (invalid != null)
                return new CreateRoleResult { ResultCode = CreateRoleResult.CreateRoleResults.InvalidField, InvalidField = invalid.Value };
            var features = FeaturesOf(copied ?? newRole);
            if (features == null)
                return new CreateRoleResult { ResultCode = CreateRoleResult.CreateRoleResults.CreateFailed };

            newRole.RoleId = NewId(newRole.RoleId, data.Roles.Keys);
            newRole.TorbevikFeatures = features;
            data.Roles[newRole.RoleId] = newRole;
            return new CreateRoleResult { ResultCode = CreateRoleResult.CreateRoleResults.CreatedOk, CreatedRole = newRole };
        }

        /// <summary>
        /// A locked role stays; a removed role is taken from its users.
        /// </summary>
        public bool DeleteRole(TORBEVIKRole deleteRole1, Guid sessionToken)
        {
            var role = Stored(data.Roles, deleteRole1.RoleId, sessionToken);
            if (role == null || role.Locked)
                return false;
            data.Roles.Remove(role.RoleId);
            data.AdminRoles.Remove(role.RoleId);
            data.RoleAdminRoles.Remove(role.RoleId);
            foreach (var account in data.Accounts.Values)
                account.User.TorbevikRoles = account.User.TorbevikRoles.Where(r => r != role).ToArray();
            return true;
        }

        private TORBEVIKRole.RoleFields? InvalidField(TORBEVIKRole role, int roleId)
        {
            if (string.IsNullOrEmpty(role.RoleName) || data.Roles.Values.Any(r => r.RoleId != roleId && SameName(r, role)))
                return TORBEVIKRole.RoleFields.RoleName;
            if (role.RoleAccessLevelId < 1)
                return TORBEVIKRole.RoleFields.RoleAccessLevelId;
            return null;
        }

        private static bool SameName(TORBEVIKRole a, TORBEVIKRole b)
        {
            return string.Equals(a.RoleName, b.RoleName, StringComparison.OrdinalIgnoreCase);
        }

        private TORBEVIKFeature[] FeaturesOf(TORBEVIKRole role)
        {
            return UserManagementData.Resolve((role.TorbevikFeatures ?? new TORBEVIKFeature[0]).Select(f => f.FeatId), data.Features);
        }

        #endregion

        #region Features

        public TORBEVIKFeature GetTorbevikFeature(int featId, Guid sessionToken)
        {
            return Stored(data.Features, featId, sessionToken);
        }

        public Dictionary<int, TORBEVIKFeature> GetAllTorbevikFeatures(Guid sessionToken)
        {
            return All(data.Features, sessionToken);
        }

        #endregion
    }
}
