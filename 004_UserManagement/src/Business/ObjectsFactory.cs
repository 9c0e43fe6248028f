/*
 * Keeps the user, role and feature model as static observable collections, loaded through
 * ObjectsController on first use of the class and reloaded by RefreshData. Loading re-points each
 * role's features and each user's roles to shared instances by id, derives the administrator's
 * role and feature rights into WebServiceSettings, and builds the user-role, user-feature and
 * role-feature relation collections. Afterwards, handlers on the user and role collections and on
 * every user and role keep the relations and the users' access levels in step with edits, and
 * raise DataChanged and UserObjectPropertyChanged. AddRole and AddUser re-point incoming objects
 * to the shared instances before adding them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UserManagement.Classes;
using System.ComponentModel;
using Priredor.TORBEVIK.Modules.Common.Entities;
using UserManagement.UserManagementServiceReference;
using System.Collections.Specialized;

namespace UserManagement.Business
{
    public static class ObjectsFactory
    {
        /// <summary>
        /// Loads all data the first time the class is touched. An exception from loading would
        /// surface as a TypeInitializationException.
        /// </summary>
        static ObjectsFactory()
        {
            RefreshData();
        }

        /// <summary>
        /// The first call creates the collections, and later calls reuse the same instances so that
        /// anything bound to them stays attached. Handlers are detached before Clear so clearing
        /// does not trigger relation rebuilds, and InitializeData reattaches them at its end.
        /// </summary>
        public static void RefreshData()
        {
            OnDataRefreshing();
            var isFirstTime = (AllUsers == null);
            if (isFirstTime)
            {
                AllUsers = new ObservableCollectionEx<TORBEVIKUser>();
                AllFeatures = new ObservableCollectionEx<TORBEVIKFeature>();
                AllRoles = new ObservableCollectionEx<TORBEVIKRole>();
                VisibleRoles = new ObservableCollectionEx<TORBEVIKRole>();
                UserRoleRelations = new ObservableCollectionEx<UserRole>();
                UserFeatureRelations = new ObservableCollectionEx<UserFeature>();
                RoleFeatureRelations = new ObservableCollectionEx<RoleFeature>();
            }
            else
            {
                UnsubscribeChangesHandlers();
            }
            // Every collection is held between BeginUpdate and EndUpdate while it is cleared and
            // refilled.
            AllUsers.BeginUpdate(true);                   
            AllFeatures.BeginUpdate(true);
            AllRoles.BeginUpdate(true);
            VisibleRoles.BeginUpdate(true);
            UserRoleRelations.BeginUpdate(true);
            UserFeatureRelations.BeginUpdate(true);
            RoleFeatureRelations.BeginUpdate(true);
            if (!isFirstTime)
            {
                AllUsers.Clear();
                AllFeatures.Clear();
                AllRoles.Clear();
                VisibleRoles.Clear();
                UserRoleRelations.Clear();
                UserFeatureRelations.Clear();
                RoleFeatureRelations.Clear();
            }            
            InitializeData();
            AllUsers.EndUpdate();
            AllFeatures.EndUpdate();
            AllRoles.EndUpdate();
            VisibleRoles.EndUpdate();
            UserRoleRelations.EndUpdate();
            UserFeatureRelations.EndUpdate();
            RoleFeatureRelations.EndUpdate();
            OnDataRefreshed();
        }

        public static event EventHandler DataRefreshing;

        public static event EventHandler DataRefreshed;

        static void OnDataRefreshing()
        {
            var handler = DataRefreshing;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }

        static void OnDataRefreshed()
        {
            var handler = DataRefreshed;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }

        private static void InitializeData()
        {
            // Objects from the controller carry their own copies of related roles and features.
            // Mapping them through the dictionaries by id swaps in the shared instances, so the
            // reference-based Contains calls in the handlers work across collections. An unknown
            // id throws KeyNotFoundException, and Distinct drops repeated references.
            var featuresDict = ObjectsController.GetAllFeatures();
            var rolesDict = ObjectsController.GetAllRoles();

            foreach (var rolePair in rolesDict)
            {
                rolePair.Value.TorbevikFeatures = rolePair.Value.TorbevikFeatures.
                    Select(feature => featuresDict[feature.FeatId]).Distinct().ToArray();
            }

            var usersDict = ObjectsController.GetAllUsers();
            foreach (var userPair in usersDict)
            {
                userPair.Value.TorbevikRoles = userPair.Value.TorbevikRoles.
                    Select(role => rolesDict[role.RoleId]).Distinct().ToArray();
                // The access level is derived only after the user's roles have been resolved to
                // the shared instances.
                TryUpdateUserAccessLevel(userPair.Value);
            }

            // Admin rights are rebuilt from scratch on every load. Only the user name is
            // lowercased, so AdminUserName matches only if it is stored in lowercase. Meeting role
            // id 1 sets AdminIsSuper and stops the scan, but roles listed before it have already
            // been added to AdminRoles.
            WebServiceSettings.AdminIsSuper = false;
            WebServiceSettings.AdminRoles.Clear();
            WebServiceSettings.AdminFeatures.Clear();
            foreach (var userPair in usersDict)
            {
                if (userPair.Value.UserName.ToLower() == WebServiceSettings.AdminUserName)
                {
                    foreach (var role in userPair.Value.TorbevikRoles)
                    {
                        if (role.RoleId == 1)
                        {
                            WebServiceSettings.AdminIsSuper = true;
                            break;
                        }
                        else
                        {
                            WebServiceSettings.AdminRoles.Add(role.RoleId);
                        }
                    }
                    break;
                }
            }

            if (!WebServiceSettings.AdminIsSuper)
            {
                // For a non-super admin, AdminFeatures becomes the union, without duplicates, of
                // the features of every role that CanAdminRole accepts.
                foreach (var rolePair in rolesDict)
                {
                    if (WebServiceSettings.CanAdminRole(rolePair.Value.RoleId))
                    {
                        foreach (var feature in rolePair.Value.TorbevikFeatures)
                        {
                            if (!WebServiceSettings.AdminFeatures.Contains(feature.FeatId))
                                WebServiceSettings.AdminFeatures.Add(feature.FeatId);
                        }
                    }
                }
            }
            // The current user's details are copied from the loaded users, or cleared when UserId
            // is not among them.
            if (usersDict.ContainsKey(WebServiceSettings.UserId))
            {
                int key = WebServiceSettings.UserId;
                WebServiceSettings.User = new Priredor.TORBEVIK.Modules.Common.Entities.User(key, usersDict[key].UserName, usersDict[key].UserFirstName, usersDict[key].UserSurName, usersDict[key].UserOrganisation, usersDict[key].UserEmail);
            }
            else
                WebServiceSettings.User = null;

            // The collections are filled only after all references are resolved. VisibleRoles
            // keeps, in AllRoles order, only the roles CanAdminRole accepts.
            AllFeatures.AddRange(featuresDict.Values);
            AllRoles.AddRange(rolesDict.Values);
            foreach (var role in AllRoles)
            {
                if (WebServiceSettings.CanAdminRole(role.RoleId))
                    VisibleRoles.Add(role);
            }
            AllUsers.AddRange(usersDict.Values);
            // The relations are computed from the just-filled collections, so they must come after
            // the AddRange calls above.
            UserRoleRelations.AddRange(GetUserRoleRelations());
            UserFeatureRelations.AddRange(GetUserFeatureRelations());
            RoleFeatureRelations.AddRange(GetRoleFeatureRelations());

            // Subscribing last keeps the loading itself from firing the change handlers.
            SubscribeChangesHandlers();
        }


        public static event EventHandler UserObjectPropertyChanged;

        public static event EventHandler DataChanged;

        private static void OnDataChanged()
        {
            var handler = DataChanged;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }

        private static void SubscribeChangesHandlers()
        {
            AllUsers.CollectionChanged += AllUsers_CollectionChanged;
            AllRoles.CollectionChanged += AllRoles_CollectionChanged;
            foreach (var user in AllUsers)
                user.PropertyChanged += OnAnyUserPropertyChanged;
            foreach (var role in AllRoles)
                role.PropertyChanged += OnAnyRolePropertyChanged;
        }

        private static void UnsubscribeChangesHandlers()
        {
            AllUsers.CollectionChanged -= AllUsers_CollectionChanged;
            AllRoles.CollectionChanged -= AllRoles_CollectionChanged;
            foreach (var user in AllUsers)
                user.PropertyChanged -= OnAnyUserPropertyChanged;
            foreach (var role in AllRoles)
                role.PropertyChanged -= OnAnyRolePropertyChanged;
        }

        /// <summary>
        /// A change to a role's features recomputes all three relation sets. The access-level case
        /// resets the level of every user who holds this role and has no override to the highest
        /// level among that user's roles.
        /// </summary>
        private static void OnAnyRolePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "TorbevikFeatures":
                    ModifyObservableCollection(UserRoleRelations, GetUserRoleRelations());
                    ModifyObservableCollection(UserFeatureRelations, GetUserFeatureRelations());
                    ModifyObservableCollection(RoleFeatureRelations, GetRoleFeatureRelations());    
                    break;
                case "RoleAccessLevelId":
                    var role = (TORBEVIKRole)sender;
                    var relevantUsers =
                        AllUsers.Where(
                        (user) =>
                            {
                                return (!user.UserOverrideAccessLevel) &&
                                       (user.TorbevikRoles.Contains(role));
                            });
                    relevantUsers.ToList().ForEach((user) => user.UserAccessLevelId = user.GetRolesMaxAccessLevel());
                    break;
            }

            // DataChanged is raised for any role property change, not only the two handled cases.
            OnDataChanged();
        }

        private static void AllRoles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Only the role at NewStartingIndex is wired and related. Actions other than Add
                // and Remove only raise DataChanged.
                var newRole = AllRoles[e.NewStartingIndex];
                newRole.PropertyChanged += OnAnyRolePropertyChanged;
                ModifyObservableCollection(UserRoleRelations, GetUserRoleRelations());
                ModifyObservableCollection(RoleFeatureRelations, GetRoleFeatureRelations());
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Only OldItems[0] is unwired and stripped from users.
                var oldRole = (TORBEVIKRole)e.OldItems[0];
                oldRole.PropertyChanged -= OnAnyRolePropertyChanged;

                foreach (var user in AllUsers)
                {
                    if (user.TorbevikRoles.Contains(oldRole))
                    {
                        // The removed role is also stripped from each user, which raises that
                        // user's TorbevikRoles change and rebuilds the user relations.
                        user.TorbevikRoles = user.TorbevikRoles.RemoveItem(oldRole);
                    }
                }
                ModifyObservableCollection(UserRoleRelations, GetUserRoleRelations());
                ModifyObservableCollection(RoleFeatureRelations, GetRoleFeatureRelations());
            }

            OnDataChanged();
        }

        private static void OnAnyUserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to a user's roles updates the user's access level and rebuilds both user
            // relation sets. Both events fire for any user property.
            if (e.PropertyName == "TorbevikRoles")
            {
                var user = (TORBEVIKUser)sender;
                TryUpdateUserAccessLevel(user);
                ModifyObservableCollection(UserRoleRelations, GetUserRoleRelations());
                ModifyObservableCollection(UserFeatureRelations, GetUserFeatureRelations());
            }
            OnUserObjectPropertyChanged();
            OnDataChanged();
        }

        private static void OnUserObjectPropertyChanged()
        {
            var handler = UserObjectPropertyChanged;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }

        /// <summary>
        /// Users with an override keep their level. Exceptions raised while computing the level are
        /// swallowed, which leaves the previous value in place.
        /// </summary>
        private static void TryUpdateUserAccessLevel(TORBEVIKUser user)
        {
            try
            {
                if (!user.UserOverrideAccessLevel)
                    user.UserAccessLevelId = user.GetRolesMaxAccessLevel();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Makes collection match newCollection by IEquatable equality and changes it only when the
        /// contents differ. Every element ends up either stored or disposed. Example: for current
        /// {a,b} and new {b,c}, the common part is {b}; a is removed and disposed, the new b is
        /// disposed, and c is added.
        /// </summary>
        private static void ModifyObservableCollection<TElement>(
            ObservableCollectionEx<TElement> collection, ICollection<TElement> newCollection)
            where TElement : IEquatable<TElement>, IDisposable
        {
            var colChanged = false;
            var commonArray = collection.Intersect(newCollection).ToArray();
            // The contents differ when some current items have no equal in the new set, or when
            // the counts differ.
            if (commonArray.Count() < collection.Count() || collection.Count() != newCollection.Count())
            {
                var discardedItems = new List<TElement>();
                foreach (var item in collection)
                {
                    if (!commonArray.Contains(item))
                        discardedItems.Add(item);
                }
                collection.BeginUpdate(false);
                foreach (var item in discardedItems)
                {
                    collection.Remove(item);
                    colChanged = true;
                    item.Dispose();
                }
                foreach (var item in newCollection)
                {
                    if (commonArray.Contains(item))
                    {
                        item.Dispose();
                        continue;
                    }
                    collection.Add(item);
                    colChanged = true;
                }
                collection.EndUpdate(colChanged);
            }
            else
            {
                // When the contents are equal, every freshly built element is a duplicate and is
                // disposed.
                foreach (var item in newCollection)
                {
                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// Only Add and Reset are handled. Remove, Replace or Move on AllUsers throws
        /// NotSupportedException.
        /// </summary>
        private static void AllUsers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var newUser = AllUsers[e.NewStartingIndex];
                newUser.PropertyChanged += OnAnyUserPropertyChanged;
                ModifyObservableCollection(UserRoleRelations, GetUserRoleRelations());
                ModifyObservableCollection(UserFeatureRelations, GetUserFeatureRelations());
            }
            else if (e.Action != NotifyCollectionChangedAction.Reset)
                throw new NotSupportedException();

            OnDataChanged();
        }

        public static ObservableCollectionEx<TORBEVIKUser> AllUsers { get; private set; }

        public static ObservableCollectionEx<TORBEVIKRole> AllRoles { get; private set; }

        public static ObservableCollectionEx<TORBEVIKRole> VisibleRoles { get; private set; }

        public static ObservableCollectionEx<TORBEVIKFeature> AllFeatures { get; private set; }

        public static ObservableCollectionEx<UserRole> UserRoleRelations { get; private set; }

        public static ObservableCollectionEx<UserFeature> UserFeatureRelations { get; private set; }

        public static ObservableCollectionEx<RoleFeature> RoleFeatureRelations { get; private set; }

        /// <summary>
        /// Pairs every user with every role, held or not, so 3 users and 4 roles give 12 relations.
        /// </summary>
        private static ICollection<UserRole> GetUserRoleRelations()
        {
            var roleRelations = new List<UserRole>();
            foreach (var user in AllUsers)
            {
                foreach (var role in AllRoles)
                {
                    roleRelations.Add(new UserRole(user, role));
                }
            }
            return roleRelations;
        }

        /// <summary>
        /// Includes only the features a user reaches through held roles, counted once per user by
        /// FeatId. A feature that two of the user's roles share yields one relation.
        /// </summary>
        private static ICollection<UserFeature> GetUserFeatureRelations()
        {
            var result = new List<UserFeature>();
            foreach (var user in AllUsers)
            {
                var addedFeatures = new Dictionary<int, TORBEVIKFeature>();
                foreach (var role in user.TorbevikRoles)
                {
                    foreach (var feature in role.TorbevikFeatures)
                    {
                        if (!addedFeatures.ContainsKey(feature.FeatId))
                        {
                            addedFeatures.Add(feature.FeatId, feature);
                            result.Add(new UserFeature(user, feature));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A full cross product, so 5 roles and 6 features give 30 relations.
        /// </summary>
        private static ICollection<RoleFeature> GetRoleFeatureRelations()
        {
            var featureRelations = new List<RoleFeature>();
            foreach (var role in AllRoles)
            {
                foreach (var feature in AllFeatures)
                {
                    featureRelations.Add(new RoleFeature(role, feature));
                }
            }
            return featureRelations;        
        }

        /// <summary>
        /// Feature references are swapped for AllFeatures instances by id, and Single throws if an
        /// id is missing or appears twice. The role goes into VisibleRoles first, then into
        /// AllRoles, whose Add handler wires it and rebuilds the relations.
        /// </summary>
        public static void AddRole(TORBEVIKRole role)
        {
            role.TorbevikFeatures = role.TorbevikFeatures.Select(
                        f => AllFeatures.Single(uf => uf.FeatId == f.FeatId)).ToArray();
            VisibleRoles.Add(role);
            AllRoles.Add(role);
        }

        /// <summary>
        /// Removing the role from AllRoles triggers the handler that strips it from every user
        /// holding it.
        /// </summary>
        public static void RemoveRole(TORBEVIKRole role)
        {
            if (VisibleRoles.Contains(role))
                VisibleRoles.Remove(role);
            AllRoles.Remove(role);
        }



        /// <summary>
        /// Roles are swapped for AllRoles instances by id and the access level is derived before
        /// the user is added, because the Add handler then wires the user and rebuilds the
        /// relations from these values.
        /// </summary>
        public static void AddUser(TORBEVIKUser user)
        {
            user.TorbevikRoles = user.TorbevikRoles.
                Select(r =>
                AllRoles.Single(ur => ur.RoleId == r.RoleId)).ToArray();
            TryUpdateUserAccessLevel(user);
            AllUsers.Add(user);

        }
    }
}
