using System;
using System.Collections.Generic;
using System.Linq;
using UserManagement.Classes;
using UserManagement.Localization;
using UserManagement.UserManagementServiceReference;

namespace UserManagement.Business {
    /// <summary>
    /// Bussiness logic holder and controller, that check and saves all changes in global elements, like Users and Roles. Also provides
    /// also method that provide operations with user/roles.
    /// </summary>
    public static class ObjectsController {

        #region Save feature

        static Dictionary<int, TORBEVIKUser> savedUsers;
        static Dictionary<int, TORBEVIKRole> savedRoles;
        private static ILocalizations _localizations;
        private static bool saveRequired;

        public static Dictionary<int, TORBEVIKUser> GetAllUsers()
        {
            // A null result from the service is turned into an empty dictionary, so callers can
            // enumerate it.
            var users = AppState.WebServiceClient.GetAllTorbevikUsers(AppState.SessionToken);
            if (users == null) users = new Dictionary<int, TORBEVIKUser>();
            return users;
        }

        public static Dictionary<int, TORBEVIKRole> GetAllRoles()
        {
            return AppState.WebServiceClient.GetAllTorbevikRoles(AppState.SessionToken);
        }

        public static Dictionary<int, TORBEVIKFeature> GetAllFeatures()
        {
            return AppState.WebServiceClient.GetAllTorbevikFeatures(AppState.SessionToken);
        }

        /// <summary>
        /// When users manage themselves, no change tracking is attached, so savedUsers stays null
        /// and OnDataChanged never sets SaveRequired.
        /// </summary>
        static ObjectsController() {
            _localizations = new Localizations();
            if (WebServiceSettings.ManagingSelf) return;
            ObjectsFactory.DataChanged += ObjectsFactory_DataChanged;
            ObjectsFactory.DataRefreshing += ObjectsFactory_DataRefreshing;
            ObjectsFactory.DataRefreshed += ObjectsFactory_DataRefreshed;
        }

        /// <summary>
        /// The change handler is detached while data is reloading, so the partial states during a
        /// refresh are not compared against an old snapshot.
        /// </summary>
        static void ObjectsFactory_DataRefreshing(object sender, EventArgs e) {
            ObjectsFactory.DataChanged -= ObjectsFactory_DataChanged;
        }

        /// <summary>
        /// The snapshot is a deep clone of the reloaded data, so later edits to the live objects do
        /// not reach it. The role and feature arrays are sorted by id so that the comparisons are
        /// independent of order.
        /// </summary>
        static void ObjectsFactory_DataRefreshed(object sender, EventArgs e) {
            // Save state after refresh
            savedUsers = ObjectsFactory.AllUsers.ToDictionary(usr => usr.UserId).CloneObject();
            savedRoles = ObjectsFactory.AllRoles.ToDictionary(role => role.RoleId).CloneObject();
            foreach (var usr in savedUsers.Values) {
                // Sort on RoleId
                Array.Sort(usr.TorbevikRoles, (ra, rb) => ra.RoleId.CompareTo(rb.RoleId));
                foreach (var rl in usr.TorbevikRoles)
                    Array.Sort(rl.TorbevikFeatures, (fa, fb) => fa.FeatId.CompareTo(fb.FeatId));
            }
            foreach (var rl in savedRoles.Values)
                Array.Sort(rl.TorbevikFeatures, (fa, fb) => fa.FeatId.CompareTo(fb.FeatId));

            // The state is re-evaluated once against the new snapshot before change tracking is
            // attached again.
            OnDataChanged();
            ObjectsFactory.DataChanged += ObjectsFactory_DataChanged;
        }

        /// <summary>
        /// Gets information about necessity to save user/role changes.
        /// </summary>
        public static bool SaveRequired {
            get { return saveRequired; }
            set {
                // The event is raised only when the value actually changes.
                if (saveRequired != value) {
                    saveRequired = value;
                    OnSaveRequiredChanged();
                }
            }
        }
        public static event EventHandler SaveRequiredChanged;
        private static void OnSaveRequiredChanged() {
            var handler = SaveRequiredChanged;
            if (handler != null) handler(null, EventArgs.Empty);
        }

        static void ObjectsFactory_DataChanged(object sender, EventArgs e) {
            OnDataChanged();
        }

        /// <summary>
        /// Compares the live users and roles with the snapshot taken at the last refresh and sets
        /// SaveRequired. It does nothing until the first refresh has filled savedUsers.
        /// </summary>
        static void OnDataChanged() {
            if (savedUsers == null) return;
            var allUsers = ObjectsFactory.AllUsers;
            var allRoles = ObjectsFactory.AllRoles;
            // Check for role/user additions/removals
            if (savedUsers.Count != allUsers.Count ||
              savedRoles.Count != allRoles.Count ||
              allUsers.Any(usr => !savedUsers.ContainsKey(usr.UserId)) ||
              allRoles.Any(role => !savedRoles.ContainsKey(role.RoleId))) {
                SaveRequired = true;
                return;
            }
            // Check existing roles for changed features
            foreach (var rl in allRoles) {
                // This sorts the live arrays in place so they line up with the sorted snapshot
                // before the data comparison.
                Array.Sort(rl.TorbevikFeatures, (fa, fb) => fa.FeatId.CompareTo(fb.FeatId));
                if (!rl.CheckObjectsEqualsByData(savedRoles[rl.RoleId]))
                {
                    SaveRequired = true;
                    return;
                }
            }
            // Check existing users for changed roles
            foreach (var usr in allUsers) {
                Array.Sort(usr.TorbevikRoles, (ra, rb) => ra.RoleId.CompareTo(rb.RoleId));
                if (!usr.CheckObjectsEqualsByData(savedUsers[usr.UserId])) {
                    SaveRequired = true;
                    return;
                }
            }
            SaveRequired = false;
        }

        /// <summary>
        /// Refresh global users and roles information, notice all user about changes.
        /// </summary>
        public static void Refresh() {
            // The refresh counts as 3 batch steps. The step counts in the save methods include
            // these 3.
            AppState.WebServiceClient.InvokeBatchOperation(ObjectsFactory.RefreshData, 3);
        }

        /// <summary>
        /// Saves all changes, made in global users and roles information.
        /// </summary>
        /// <param name="refreshAfterSave"></param>
        public static void SaveAll(bool refreshAfterSave = true) {
            var allUsers = ObjectsFactory.AllUsers;
            var allRoles = ObjectsFactory.AllRoles;

            // Collect changes
            var addedRoles = new List<TORBEVIKRole>();
            var originalRoles = new List<TORBEVIKRole>();
            var modifiedRoles = new List<TORBEVIKRole>();
            var unmatchedRoles = new Dictionary<int, TORBEVIKRole>(savedRoles);
            foreach (var rl in allRoles) {
                if (savedRoles.ContainsKey(rl.RoleId)) {
                    // Features are sorted by FeatId the same way as in the saved snapshot. Without
                    // this, the same features in a different order would compare as a change.
                    Array.Sort(rl.TorbevikFeatures, (fa, fb) => fa.FeatId.CompareTo(fb.FeatId));
                    if (!rl.CheckObjectsEqualsByData(savedRoles[rl.RoleId])) {
                        originalRoles.Add(savedRoles[rl.RoleId]);
                        modifiedRoles.Add(rl);
                    }
                    unmatchedRoles.Remove(rl.RoleId);
                } else {
                    addedRoles.Add(rl);
                }
            }
            // This is a live view over unmatchedRoles, a copy of the snapshot. After the loop only the
            // unmatched, removed roles are left in it, and it is enumerated again later inside the batch.
            var removedRoles = unmatchedRoles.Values;
            var addedUsers = new List<TORBEVIKUser>();
            var originalUsers = new List<TORBEVIKUser>();
            var modifiedUsers = new List<TORBEVIKUser>();
            var unmatchedUsers = new Dictionary<int, TORBEVIKUser>(savedUsers);
            // Users go through the same matching as roles. unmatchedUsers is emptied of matched ids
            // here, so unmatchedUsers.Values ends up holding only the removed users.
            foreach (var usr in allUsers) {
                if (savedUsers.ContainsKey(usr.UserId)) {
                    Array.Sort(usr.TorbevikRoles, (ra, rb) => ra.RoleId.CompareTo(rb.RoleId));
                    if (!usr.CheckObjectsEqualsByData(savedUsers[usr.UserId])) {
                        originalUsers.Add(savedUsers[usr.UserId]);
                        modifiedUsers.Add(usr);
                    }
                    unmatchedUsers.Remove(usr.UserId);
                } else {
                    addedUsers.Add(usr);
                }
            }
            var removedUsers = unmatchedUsers.Values;

            // Perform persistance list of actions

            AppState.WebServiceClient.InvokeBatchOperation(() => {

                // Remove objects

                foreach (var rl in removedRoles) {
                    AppState.WebServiceClient.DeleteRole(rl, AppState.SessionToken);
                }

                // Create new objects

                foreach (var rl in addedRoles) {
                    // A new role is created with no features first, then its features are applied
                    // as an update from that empty clone. This gives two service calls per added
                    // role, so when there are no features, MoveBatchProgress keeps the progress
                    // count at 2.
                    var rClone = rl.CloneObject();
                    rClone.TorbevikFeatures = new TORBEVIKFeature[0];
                    AppState.WebServiceClient.CreateRole(rClone, 0, AppState.SessionToken);
                    if (rl.TorbevikFeatures.Length != 0)
                        AppState.WebServiceClient.UpdateTorbevikRoleFeatures(rClone, rl, AppState.SessionToken);
                    else
                        AppState.WebServiceClient.MoveBatchProgress();
                }

                // Update changed roles

                for (int idx = originalRoles.Count - 1; idx >= 0; --idx) {
                    if (!originalRoles[idx].TorbevikFeatures.CheckObjectsEqualsByData(modifiedRoles[idx].TorbevikFeatures)) {
                        AppState.WebServiceClient.UpdateTorbevikRoleFeatures(originalRoles[idx], modifiedRoles[idx], AppState.SessionToken);
                        // After the feature update, the saved copy takes the new features. If
                        // nothing else differs, the role is finished. Otherwise
                        // UpdateTorbevikRoleInformation sends the remaining changes against the updated
                        // baseline.
                        originalRoles[idx].TorbevikFeatures = modifiedRoles[idx].TorbevikFeatures;
                        if (originalRoles[idx].CheckObjectsEqualsByData(modifiedRoles[idx]))
                        {
                            AppState.WebServiceClient.MoveBatchProgress();
                            continue;
                        }
                    } else
                        AppState.WebServiceClient.MoveBatchProgress();
                    AppState.WebServiceClient.UpdateTorbevikRoleInformation(originalRoles[idx], modifiedRoles[idx], AppState.SessionToken);
                }

                // Remove users

                foreach (var usr in removedUsers) {
                    throw new NotImplementedException(_localizations.GetLocalization("ImpossibleToRemoveUser_Message"));
                }

                // Add users

                foreach (var usr in addedUsers) {
                    throw new NotImplementedException(_localizations.GetLocalization("FailToAddUser_Message"));
                }

                // Update changed users

                for (int idx = originalUsers.Count - 1; idx >= 0; --idx) {
                    if (!originalUsers[idx].CheckObjectsEqualsByData(modifiedUsers[idx])) {
                        AppState.WebServiceClient.UpdateTorbevikUserRoles(originalUsers[idx], modifiedUsers[idx], AppState.SessionToken);
                        // User updates follow the same pattern as roles: apply the roles first,
                        // align the baseline, then send the information changes only if something
                        // still differs.
                        originalUsers[idx].TorbevikRoles = modifiedUsers[idx].TorbevikRoles;
                        if (originalUsers[idx].CheckObjectsEqualsByData(modifiedUsers[idx])) {
                            AppState.WebServiceClient.MoveBatchProgress();
                            continue;
                        }
                    }
                    AppState.WebServiceClient.UpdateTorbevikUserInformation(originalUsers[idx], modifiedUsers[idx], AppState.SessionToken);
                }

                SaveRequired = false;
                if (refreshAfterSave) {
                    Refresh();
                }
            }, (refreshAfterSave ? 3 : 0) + addedUsers.Count + removedRoles.Count + removedUsers.Count + 2 * (addedRoles.Count + modifiedRoles.Count + modifiedUsers.Count));
        }
        #endregion

        #region User management

        /// <summary>
        /// Set organisation for list of users.
        /// </summary>
        /// <param name="users">The list of users, to update organization.</param>
        /// <param name="organisation">New organization value.</param>
        public static void SetUserOrganisation(IEnumerable<TORBEVIKUser> users, string organisation) {
            var act = new Action(() => {
                foreach (var usr in users) {
                    var oldUsr = (TORBEVIKUser)usr.Clone();
                    usr.UserOrganisation = organisation;
                    if (AppState.ImmediateSave) // Update in TORBEVIK
                        AppState.WebServiceClient.UpdateTorbevikUserInformation(oldUsr, usr, AppState.SessionToken);
                } });
            // With immediate save, every user update runs in one batch with one progress step per
            // user. Otherwise only the local objects change, and SaveAll sends them later.
            if (AppState.ImmediateSave) // Save all at the same batch
                AppState.WebServiceClient.InvokeBatchOperation(act, users.Count());
            else act();
        }

        /// <summary>
        /// Sets the password for the selected user.
        /// </summary>
        /// <param name="user">The user to set password for.</param>
        /// <param name="newPassword">New value of password.</param>
        public static SetPasswordResult SetUserPassword(TORBEVIKUser user, string newPassword) {
            return AppState.WebServiceClient.SetUserPassword(user, newPassword);
        }

        public static SetPasswordResult SetTorbevikUserPassword(TORBEVIKUser user, string newPassword)
        {
            return AppState.WebServiceClient.SetTorbevikUserPassword(user, newPassword);
        }

        /// <summary>
        /// Changes the user-role relation.
        /// </summary>
        /// <param name="user">The user to change roles.</param>
        /// <param name="role">The role to link with user.</param>
        /// <param name="enabled">If set to <c>true</c> - link user and role, otherwise - mark user role as access denied.</param>
        public static void ChangeUserRoleRelation(TORBEVIKUser user, TORBEVIKRole role, bool enabled) {
            var oldUser = (TORBEVIKUser)user.Clone();
            if (enabled) { // Add role, if not already in list
                var roles = user.TorbevikRoles;
                // Enabling a role the user already has does nothing. This happens before any
                // service call, so no update is sent.
                if (roles.Contains(role)) return;
                Array.Resize(ref roles, user.TorbevikRoles.Length + 1);
                roles[user.TorbevikRoles.Length] = role;
                user.TorbevikRoles = roles;
            } else {
                user.TorbevikRoles = user.TorbevikRoles.RemoveItem(role);
            }
            if (AppState.ImmediateSave)
                AppState.WebServiceClient.UpdateTorbevikUserRoles(oldUser, user, AppState.SessionToken);
        }

        #endregion

        #region Role management

        /// <summary>
        /// Changes the role-feature relation.
        /// </summary>
        /// <param name="role">The role, to change feature relation.</param>
        /// <param name="feature">The feature, to add or remove from role.</param>
        /// <param name="enabled">If set to <c>true</c> - role has feature, otherwise otherwise - remove feature from role.</param>
        public static void ChangeRoleFeatureRelation(TORBEVIKRole role, TORBEVIKFeature feature, bool enabled)
        {
            // There is NO protection against double changes!
            var oldRole = (TORBEVIKRole)role.Clone();
            if (enabled) { // Add feature
                var feats = role.TorbevikFeatures;
                // The feature is appended without checking for duplicates. Enabling it twice adds
                // it twice.
                Array.Resize(ref feats, role.TorbevikFeatures.Length + 1);
                feats[role.TorbevikFeatures.Length] = feature;
                role.TorbevikFeatures = feats;
            } else {
                // Features are removed by FeatId, so any instance with the same id is dropped.
                role.TorbevikFeatures = role.TorbevikFeatures
                    .Where(ur => ur.FeatId != feature.FeatId)
                    .ToArray();
            }
            if (AppState.ImmediateSave)
                AppState.WebServiceClient.UpdateTorbevikRoleFeatures(oldRole, role, AppState.SessionToken);
        }

        /// <summary>
        /// Creates the new role, and can copy role base feature list from seclected role.
        /// </summary>
        /// <param name="roleName">Name of the new role.</param>
        /// <param name="roleDescription">The new role description.</param>
        /// <param name="userLevel">The new role access level.</param>
        /// <param name="baseRole">The base role to copy features from.</param>
        public static CreateRoleResult CreateRole(string roleName, string roleDescription, int userLevel, TORBEVIKRole baseRole) {
            var role = new TORBEVIKRole {
                RoleName = roleName,
                RoleDescription = roleDescription,
                RoleAccessLevelId = userLevel,
                RoleId = ObjectsFactory.AllRoles.Max(r => r.RoleId) + 1
            };
            if (baseRole != null)
                role.TorbevikFeatures = baseRole.TorbevikFeatures;
            else
                role.TorbevikFeatures = new TORBEVIKFeature[0];

            CreateRoleResult result = null;
            var act = new Action(() => {
                result = AppState.WebServiceClient.CreateRole(role, baseRole == null ? 0 : baseRole.RoleId, AppState.SessionToken);
                if (result != null && result.ResultCode == CreateRoleResult.CreateRoleResults.CreatedOk) {
                    try {
                        var appUser = new TORBEVIKUser();
                        // The admin user is found by comparing the lower-cased name with
                        // WebServiceSettings.AdminUserName, and the last match wins. If there is
                        // no match, an empty TORBEVIKUser is used.
                        foreach (var item in ObjectsFactory.AllUsers)
                        {
                            if (item.UserName.ToLower() == WebServiceSettings.AdminUserName)
                                appUser = (TORBEVIKUser)item.Clone();
                        }
                        var appUserOld = (TORBEVIKUser)appUser.Clone();
                        var roles = appUser.TorbevikRoles;
                        Array.Resize(ref roles, appUser.TorbevikRoles.Length + 1);
                        roles[appUser.TorbevikRoles.Length] = result.CreatedRole;
                        appUser.TorbevikRoles = roles;
                        // The new role is added to a clone of the admin user, so the live list is
                        // only updated through the Refresh that follows.
                        AppState.WebServiceClient.Service.UpdateTorbevikUserRoles(appUserOld, appUser, AppState.SessionToken);
                    } catch (Exception) {
                        // To prevent double role
                    }
                    Refresh();
                }
            });
            // The count of 4 covers the create call plus the 3 steps of Refresh.
            AppState.WebServiceClient.InvokeBatchOperation(act, 4);
            // result is assigned inside the batch action. It stays null if that action never runs.
            return result;
        }

        public static UpdateRoleResult UpdateRole(TORBEVIKRole role, string roleName, string roleDescription, int userLevel)
        {
            var oldRole = (TORBEVIKRole)role.Clone();
            role.RoleName = roleName;
            role.RoleDescription = roleDescription;
            role.RoleAccessLevelId = userLevel;
            // When the name, description and access level are all unchanged, no call is made and
            // null is returned.
            if (!oldRole.CheckObjectsEqualsByData(role))
            {                
                UpdateRoleResult result = null;
                var act = new Action(() =>
                {
                    result = AppState.WebServiceClient.UpdateTorbevikRoleInformation(oldRole, role, AppState.SessionToken);
                    if (result != null && result.ResultCode == UpdateRoleResult.UpdateRoleResults.UpdateOk)
                    {
                        Refresh();
                    }
                });
                AppState.WebServiceClient.InvokeBatchOperation(act, 4);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Removes the specified roles.
        /// </summary>
        /// <param name="roles">The array of roles to remove.</param>
        /// <returns>Array of role names, that was not removed.</returns>
        public static string[] RemoveRoles(TORBEVIKRole[] roles)
        {
            var notRemoved = new List<string>();
            var act = new Action(() => {
                foreach (var rl in roles) {
                    if (!AppState.WebServiceClient.DeleteRole(rl, AppState.SessionToken))
                        notRemoved.Add(rl.RoleName);
                }
                // The data is refreshed only if at least one role was actually deleted.
                if (notRemoved.Count < roles.Length)
                    Refresh();
            });
            // One step per role, plus 3 for the refresh.
            AppState.WebServiceClient.InvokeBatchOperation(act, roles.Count() + 3);
            return notRemoved.ToArray();
        }

        /// <summary>
        /// Sets the roles access level.
        /// </summary>
        /// <param name="roles">The roles, to update.</param>
        /// <param name="accessLevel">New roles access level.</param>
        public static void SetRolesAccessLevel(TORBEVIKRole[] roles, int accessLevel) {
            var act = new Action(() => {
                foreach (var rl in roles) {
                    var oldRole = (TORBEVIKRole)rl.Clone();
                    rl.RoleAccessLevelId = accessLevel;
                    if (AppState.ImmediateSave)
                        AppState.WebServiceClient.UpdateTorbevikRoleInformation(oldRole, rl, AppState.SessionToken);
                } });
            // Without immediate save, the access level changes only locally and no batch is
            // started.
            if (!AppState.ImmediateSave) {
                act();
                return;
            }
            AppState.WebServiceClient.InvokeBatchOperation(act, roles.Count());
        }

        #endregion

        #region New user creation

        /// <summary>
        /// Creates the new user with specified roles and access.
        /// </summary>
        /// <param name="initials">The initials of the new user.</param>
        /// <param name="firstName">The first name of the new user.</param>
        /// <param name="surname">The surname of the new user.</param>
        /// <param name="organisation">The organisation, where new user will work.</param>
        /// <param name="email">The email of new user.</param>
        /// <param name="hasAccess">Set to <c>true</c> to give access to TORBEVIK by default.</param>
        /// <param name="roles">The roles to give to new user.</param>
        /// <param name="password">The new user password.</param>
        public static CreateUserResult CreateUser(string initials, string firstName, string surname, string organisation, string email, bool hasAccess, TORBEVIKRole[] roles, string password) {
            var user = new TORBEVIKUser {
                UserId = ObjectsFactory.AllUsers.Max(x => x.UserId) + 1,
                UserName = initials,
                UserFirstName = firstName,
                UserSurName = surname,
                UserOrganisation = organisation,
                UserEmail = email,
                TorbevikRoles = roles
            };
            // Role id 2 is added or removed according to hasAccess. ImmediateSave is checked
            // inside ChangeUserRoleRelation, so the role update may be sent before the user
            // exists.
            ChangeUserRoleRelation(user, ObjectsFactory.AllRoles.Single(x => x.RoleId == 2), hasAccess);

            CreateUserResult result = null;
            var act = new Action(() => {
                result = AppState.WebServiceClient.CreateUser(user, password, AppState.SessionToken);
                if (result != null && result.ResultCode == CreateUserResult.CreateUserResults.CreatedOk)
                    Refresh();
            });
            AppState.WebServiceClient.InvokeBatchOperation(act, 4);
            return result;
        }

        /// <summary>
        /// Edits the specified user.
        /// </summary>
        /// <param name="user">The user to modify.</param>
        /// <param name="initials">The new user initails.</param>
        /// <param name="firstName">The first name of the new user.</param>
        /// <param name="surname">The surname of the new user.</param>
        /// <param name="organisation">The organisation, where new user will work.</param>
        /// <param name="email">The email of new user.</param>
        /// <param name="hasAccess">Set to <c>true</c> to give access to TORBEVIK by default.</param>
        /// <param name="roles">The role list to set user.</param>
        public static UpdateUserResult EditUser(TORBEVIKUser user, string initials, string firstName, string surname, string organisation, string email, bool hasAccess, TORBEVIKRole[] roles) {
            var oldUser = (TORBEVIKUser)user.Clone();
            user.UserFirstName = firstName;
            user.UserSurName = surname;
            user.UserOrganisation = organisation;
            user.UserEmail = email;
            // When users manage themselves, only the personal details are sent. The user name and
            // roles are left unchanged.
            if (WebServiceSettings.ManagingSelf)
                return AppState.WebServiceClient.UpdateTorbevikUserInformation(oldUser, user, AppState.SessionToken);
            user.UserName = initials;
            user.TorbevikRoles = roles;

            ChangeUserRoleRelation(user, ObjectsFactory.AllRoles.Single(x => x.RoleId == 2), hasAccess);


            UpdateUserResult result = null;
            var act = new Action(() => {
                result = AppState.WebServiceClient.UpdateTorbevikUserInformation(oldUser, user, AppState.SessionToken);
                // The roles are updated only after the information update succeeds. The refresh
                // runs only if both succeed.
                if (result != null && result.ResultCode == UpdateUserResult.UpdateUserResults.UpdateOk) {
                    result = AppState.WebServiceClient.UpdateTorbevikUserRoles(oldUser, user, AppState.SessionToken);
                    if (result != null && result.ResultCode == UpdateUserResult.UpdateUserResults.UpdateOk)
                        Refresh();
                }
            });
            // The count of 5 covers two updates plus the 3 refresh steps.
            AppState.WebServiceClient.InvokeBatchOperation(act, 5);
            return result;
        }
        #endregion
    }
}
