/*
 * Stands in for the user management web service by serving users, roles and features from a local
 * data store instead of a remote call. Every list read loads a dictionary keyed by id through the
 * static helpers. Every write loads the whole dictionary, changes it in memory and saves all of it
 * back, so each write is a read-modify-write of one stored object. Logins and most password calls
 * report success without inspecting their arguments, and several single-item lookups throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UserManagement.Business;
using UserManagement.UserManagementServiceReference;

namespace UserManagement.Classes
{
    public class FakeUserManagementWS : IUserManagementWS
    {
        /// <summary>
        /// The data calls, both logins and the password calls sleep for this long first. At zero,
        /// Thread.Sleep only gives up the rest of the current time slice, so raising this value
        /// slows every such call uniformly.
        /// </summary>
        private static readonly TimeSpan operationDelay = TimeSpan.Zero;

        #region Interface

        #region ITorbevikOnlineWS Members

        /// <summary>
        /// Returns LoginOk with admin rights and Guid.Empty as the session token; none of the user
        /// name, password or dongle code is read.
        /// </summary>
        public UserManagementServiceReference.LoginResult Login(string userName, string password, string dongleCode)
        {
            Thread.Sleep(operationDelay);
            return new UserManagementServiceReference.LoginResult
            {
                IsRoleAdmin = true,
                ResultCode = UserManagementServiceReference.LoginResult.LoginResults.LoginOk,
                SessionToken = Guid.Empty
            };
        }

        /// <summary>
        /// Gives the same fixed success as Login, but with IsRoleAdmin false, so a caller branching
        /// on that flag sees a non-admin session.
        /// </summary>
        public UserManagementServiceReference.LoginResult LoginManageSelf(string userName, string password, string dongleCode)
        {
            Thread.Sleep(operationDelay);
            return new UserManagementServiceReference.LoginResult
            {
                IsRoleAdmin = false,
                ResultCode = UserManagementServiceReference.LoginResult.LoginResults.LoginOk,
                SessionToken = Guid.Empty
            };
        }

        /// <summary>
        /// Returns a fixed version number and, unlike the data calls, does not sleep first.
        /// </summary>
        public int GetVersion()
        {
            return 2;
        }

        /// <summary>
        /// Always reports the session as alive, without waiting.
        /// </summary>
        public bool KeepAlive()
        {
            return true;
        }

        public void Logout(Guid sessionToken)
        {
        }

        #endregion

        #region IOnlineWS Members
        #region User Functions

        /// <summary>
        /// The single-user lookups by id or by initials throw on every call, so users can only be
        /// obtained through the dictionary-returning methods.
        /// </summary>
        public UserManagementServiceReference.TORBEVIKUser GetTorbevikUser(Int32 userId, Guid sessionToken)
        {
            throw new NotImplementedException();
        }
        public UserManagementServiceReference.TORBEVIKUser GetTorbevikUserByInit(String userInit, Guid sessionToken)
        {
            throw new NotImplementedException();
        }
        public Dictionary<Int32, UserManagementServiceReference.TORBEVIKUser> GetAllTorbevikUsers(Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            return LoadUsersFromCache();
        }
        /// <summary>
        /// Returns the same full dictionary as GetAllTorbevikUsers, with no filtering.
        /// </summary>
        public Dictionary<Int32, UserManagementServiceReference.TORBEVIKUser> GetUnmigratedTorbevikUsers(Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            return LoadUsersFromCache();
        }
        public Dictionary<Int32, UserManagementServiceReference.TORBEVIKUser> GetTorbevikUsersByRole(Int32 roleId, Guid sessionToken)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Removes the entry under the original id and adds the modified user under its own id, so
        /// a changed UserId moves the entry to a new key. Remove does nothing when the original id
        /// is absent. Add throws ArgumentException if the modified id already belongs to another
        /// user, and in that case nothing is saved.
        /// </summary>
        public UserManagementServiceReference.UpdateUserResult UpdateTorbevikUserInformation(UserManagementServiceReference.TORBEVIKUser originalUser, UserManagementServiceReference.TORBEVIKUser modifiedUser, Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            var users = LoadUsersFromCache();
            users.Remove(originalUser.UserId);
            users.Add(modifiedUser.UserId, modifiedUser);
            SaveUsersToCache(users);
            return new UserManagementServiceReference.UpdateUserResult { ResultCode = UserManagementServiceReference.UpdateUserResult.UpdateUserResults.UpdateOk };
        }
        /// <summary>
        /// Has the same body as UpdateTorbevikUserInformation, so the whole modified user replaces
        /// the stored one, not only its roles.
        /// </summary>
        public UserManagementServiceReference.UpdateUserResult UpdateTorbevikUserRoles(UserManagementServiceReference.TORBEVIKUser originalUser, UserManagementServiceReference.TORBEVIKUser modifiedUser, Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            var users = LoadUsersFromCache();
            users.Remove(originalUser.UserId);
            users.Add(modifiedUser.UserId, modifiedUser);
            SaveUsersToCache(users);
            return new UserManagementServiceReference.UpdateUserResult { ResultCode = UserManagementServiceReference.UpdateUserResult.UpdateUserResults.UpdateOk };
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException when the UserId is already stored, so creating a
        /// user with an existing id fails before SaveUsersToCache runs.
        /// </summary>
        public UserManagementServiceReference.CreateUserResult CreateUser(UserManagementServiceReference.TORBEVIKUser newUser, String password, Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            var users = LoadUsersFromCache();
            users.Add(newUser.UserId, newUser);
            SaveUsersToCache(users);
            return new UserManagementServiceReference.CreateUserResult { ResultCode = UserManagementServiceReference.CreateUserResult.CreateUserResults.CreatedOk };
        }

        #endregion
        #region Role Functions

        public UserManagementServiceReference.TORBEVIKRole GetTorbevikRole(Int32 roleId, Guid sessionToken)
        {
            throw new NotImplementedException();

        }
        public Dictionary<Int32, UserManagementServiceReference.TORBEVIKRole> GetAllTorbevikRoles(Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            return LoadRolesFromCache();
        }

        #endregion
        #region Feature Functions

        /// <summary>
        /// The feature lookups by id, by user and by role all throw, so features are only available
        /// as the complete dictionary from GetAllTorbevikFeatures.
        /// </summary>
        public UserManagementServiceReference.TORBEVIKFeature GetTorbevikFeature(Int32 featId, Guid sessionToken)
        {
            throw new NotImplementedException();
        }

        public Dictionary<Int32, UserManagementServiceReference.TORBEVIKFeature> GetAllTorbevikFeatures(Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            return LoadFeaturesFromCache();
        }
        public Dictionary<Int32, UserManagementServiceReference.TORBEVIKFeature> GetTorbevikFeaturesForUser(Int32 userId, Guid sessionToken)
        {
            throw new NotImplementedException();
        }
        public Dictionary<Int32, UserManagementServiceReference.TORBEVIKFeature> GetTorbevikFeaturesForRole(Int32 roleId, Guid sessionToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Uses the same remove-then-add replacement as the user updates, keyed by RoleId. A
        /// missing original id and a colliding new id behave the same way here too.
        /// </summary>
        public UserManagementServiceReference.UpdateRoleResult UpdateTorbevikRoleInformation(UserManagementServiceReference.TORBEVIKRole originalRole, UserManagementServiceReference.TORBEVIKRole modifiedRole, Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            var roles = LoadRolesFromCache();
            roles.Remove(originalRole.RoleId);
            roles.Add(modifiedRole.RoleId, modifiedRole);
            SaveRolesToCache(roles);
            return new UserManagementServiceReference.UpdateRoleResult { ResultCode = UserManagementServiceReference.UpdateRoleResult.UpdateRoleResults.UpdateOk };
        }
        
        /// <summary>
        /// Shares its body with UpdateTorbevikRoleInformation, so the entire modified role is
        /// stored.
        /// </summary>
        public UserManagementServiceReference.UpdateRoleResult UpdateTorbevikRoleFeatures(UserManagementServiceReference.TORBEVIKRole originalRole, UserManagementServiceReference.TORBEVIKRole modifiedRole, Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            var roles = LoadRolesFromCache();
            roles.Remove(originalRole.RoleId);
            roles.Add(modifiedRole.RoleId, modifiedRole);
            SaveRolesToCache(roles);
            return new UserManagementServiceReference.UpdateRoleResult { ResultCode = UserManagementServiceReference.UpdateRoleResult.UpdateRoleResults.UpdateOk };
        }

        /// <summary>
        /// Returns true only when the role id was present. The role list is saved either way, but
        /// users are loaded and rewritten only after a successful removal, which strips the deleted
        /// role from each user's TorbevikRoles.
        /// </summary>
        public bool DeleteRole(UserManagementServiceReference.TORBEVIKRole role, Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            var roles = LoadRolesFromCache();
            var result = roles.Remove(role.RoleId);
            SaveRolesToCache(roles);

            if (result)
            {
                var users = LoadUsersFromCache();
                foreach (var user in users.Values)
                {
                    // FindIndex returns -1 for a user who does not hold the role, so RemoveItemAt
                    // receives -1 in that case; the loop also expects TorbevikRoles to be non-null on
                    // every cached user.
                    user.TorbevikRoles = user.TorbevikRoles.RemoveItemAt(Array.FindIndex(user.TorbevikRoles, (r) => r.RoleId == role.RoleId));
                }
                SaveUsersToCache(users);
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Neither password setter reads the user or the new password; both always report Ok.
        /// </summary>
        public UserManagementServiceReference.SetPasswordResult SetUserPassword(UserManagementServiceReference.TORBEVIKUser torbevikUser, String newPassword)
        {
            Thread.Sleep(operationDelay);
            return new UserManagementServiceReference.SetPasswordResult { ResultCode = UserManagementServiceReference.SetPasswordResult.SetPasswordResults.Ok };
        }
        public UserManagementServiceReference.SetPasswordResult SetTorbevikUserPassword(UserManagementServiceReference.TORBEVIKUser torbevikUser, String newPassword)
        {
            Thread.Sleep(operationDelay);
            return new UserManagementServiceReference.SetPasswordResult { ResultCode = UserManagementServiceReference.SetPasswordResult.SetPasswordResults.Ok };
        }
        public UserManagementServiceReference.SetPasswordResult ChangeUserPassword(UserManagementServiceReference.TORBEVIKUser torbevikUser, String oldPassword, String newPassword)
        {
            Thread.Sleep(operationDelay);
            // Succeeds only for passwords of two or more characters: "ab" gives Ok, while "a" or
            // an empty string gives Failed. A null newPassword throws NullReferenceException when
            // Length is read.
            return new UserManagementServiceReference.SetPasswordResult { ResultCode = newPassword.Length > 1 ? UserManagementServiceReference.SetPasswordResult.SetPasswordResults.Ok : UserManagementServiceReference.SetPasswordResult.SetPasswordResults.Failed,Message = "Password isn't long enought"};
        }
        /// <summary>
        /// Adds the new role under its own RoleId; an id already in the store makes Add throw
        /// before anything is saved.
        /// </summary>
        public UserManagementServiceReference.CreateRoleResult CreateRole(UserManagementServiceReference.TORBEVIKRole newRole, Int32 roleIdToCopy, Guid sessionToken)
        {
            Thread.Sleep(operationDelay);
            var roles = LoadRolesFromCache();
            roles.Add(newRole.RoleId, newRole);
            SaveRolesToCache(roles);
            return new UserManagementServiceReference.CreateRoleResult { ResultCode = UserManagementServiceReference.CreateRoleResult.CreateRoleResults.CreatedOk };
        }

        #endregion
        #endregion
        #region Helper

        /// <summary>
        /// Users, roles and features each live under a fixed key in CommonUtils' data store. Each
        /// Load/Save pair must use the same key for saved data to be seen by later loads. Because
        /// these helpers are public and static, they can be called without an instance.
        /// </summary>
        public static Dictionary<Int32, UserManagementServiceReference.TORBEVIKUser> LoadUsersFromCache()
        {
            return CommonUtils.LoadDataObject<Dictionary<Int32, TORBEVIKUser>>("GetAllUsers");
        }

        public static void SaveUsersToCache(Dictionary<Int32, UserManagementServiceReference.TORBEVIKUser> data)
        {
            CommonUtils.SaveDataObject<Dictionary<Int32, TORBEVIKUser>>("GetAllUsers", data);
        }

        public static Dictionary<Int32, UserManagementServiceReference.TORBEVIKRole> LoadRolesFromCache()
        {
            return CommonUtils.LoadDataObject<Dictionary<Int32, TORBEVIKRole>>("GetAllRoles");
        }

        public static void SaveRolesToCache(Dictionary<int, TORBEVIKRole> data)
        {
            CommonUtils.SaveDataObject("GetAllRoles", data);
        }

        public static Dictionary<Int32, UserManagementServiceReference.TORBEVIKFeature> LoadFeaturesFromCache()
        {
            return CommonUtils.LoadDataObject<Dictionary<Int32, TORBEVIKFeature>>("GetAllFeatures");
        }

        public static void SaveFeaturesToCache(Dictionary<int, TORBEVIKFeature> data)
        {
            CommonUtils.SaveDataObject("GetAllFeatures", data);
        }

        #endregion
    }
}
