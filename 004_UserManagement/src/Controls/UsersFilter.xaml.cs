/*
 * Keeps three filtered collections, holding users and their feature and role relations, in step
 * with the shared ObjectsFactory sources and the filter controls. Initialize runs once, on Loaded
 * outside design mode or on the first read of a Filtered property. It binds the grid to all users
 * and subscribes to source changes, the three check boxes, the organisation combo box and the grid
 * selection. Every such event ends in ApplyFilter, which filters users first and then derives the
 * feature and role lists from that result.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using UserManagement.Classes;
using UserManagement.Business;
using UserManagement.UserManagementServiceReference;
using UserManagement.Localization;
using DevExpress.Xpf.Grid;
using System.Collections.Specialized;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace UserManagement.Controls
{
    public partial class UsersFilter : UserControl
    {
        private readonly ILocalizations _localizations;

        /// <summary>
        /// Guards Initialize, which both Loaded and the property getters call, so handlers are
        /// subscribed only once.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Written only by passing it by ref to CommonUtils.FilterCollection in ApplyFilter, so it
        /// stays null until ApplyFilter has run.
        /// </summary>
        private ObservableCollectionEx<TORBEVIKUser> filteredUsers;
        private ObservableCollectionEx<UserFeature> filteredUserFeatures;
        private ObservableCollectionEx<UserRole> filteredUserRoles;

        public UsersFilter()
        {
            _localizations = new Localizations();
            InitializeComponent();
            Loaded += UsersFilter_Loaded;
        }

        private void UsersFilter_Loaded(object sender, RoutedEventArgs e)
        {
            if (!CommonUtils.IsDesignMode)
                Initialize();
        }

        private void UserFeatureRelations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ApplyFilter();
        }

        private void Initialize()
        {
            if (initialized)
                return;

            initialized = true;

            // The grid lists every user so rows can be picked, and any selected rows then narrow
            // ApplyFilter's result.
            gcFilter.DataSource = ObjectsFactory.AllUsers;

            ObjectsFactory.AllUsers.CollectionChanged += AllUsers_CollectionChanged;
            ObjectsFactory.UserFeatureRelations.CollectionChanged += UserFeatureRelations_CollectionChanged;
            ObjectsFactory.UserObjectPropertyChanged += ObjectsFactory_UserObjectPropertyChanged;

            tvFilter.ShowFilterPanelMode = ShowFilterPanelMode.Never;

            RefreshOrganisations();
            // RefreshOrganisations sets the first selection with the organisation index handler
            // detached, so it runs no filter before ApplyFilter below; it may attach the handler on
            // its way out, so the handler is detached below before it is attached once.
            tvFilter.UnselectAll();

            ceDisabledUsers.EditValueChanged += OnCheckEditEditValueChanged;
            ceInactiveUsers.EditValueChanged += OnCheckEditEditValueChanged;
            cePriredorUsers.EditValueChanged += OnCheckEditEditValueChanged;

            cbOrganisation.SelectedIndexChanged -= OnOrganisationSelectedIndexChanged;
            cbOrganisation.SelectedIndexChanged += OnOrganisationSelectedIndexChanged;
            tvFilter.SelectionChanged += OnUsersFilterSelectionChanged;

            // Called last because ApplyFilter reads the check boxes and the selected combo box
            // item, which must already be set up.
            ApplyFilter();
        }

        private void RefreshOrganisations()
        {
            // Builds the choices as "(All)" followed by the sorted distinct organisations of all
            // users.
            var alternatives = new List<ComboBoxEditItem>();

            // The null Tag on "(All)" is what ApplyFilter and OnOrganisationSelectedIndexChanged
            // read as no organisation restriction.
            alternatives.Add(new ComboBoxEditItem { Content = "(All)", Tag = null });

            var orgList = GetOrganisations();
            alternatives.AddRange(orgList.Select(ors => new ComboBoxEditItem { Content = ors, Tag = ors }));

            // Record the current organisation, so we may need to set it back later…

            string organisation = null;
            if (cbOrganisation.SelectedItem != null)
                organisation = ((ComboBoxEditItem)cbOrganisation.SelectedItem).Tag as string;

            // Adjust the collection of possible organisations…

            var oldList = cbOrganisation.Items.Cast<ComboBoxEditItem>().ToList();
            var newList = new ObservableCollectionEx<ComboBoxEditItem>(oldList);

            CommonUtils.FilterCollection(ref newList, item => true, alternatives);

            if (cbOrganisation.Items.Count != alternatives.Count || cbOrganisation.Items.Cast<ComboBoxEditItem>().Select(ei => ei.Tag as string).ToList().Any(le => !orgList.Contains(le)))
            {
                // Detached so that clearing and refilling the items does not run the filter
                // mid-rebuild. The finally block attaches it again even when an exception is
                // thrown, and even if it was not attached before.
                cbOrganisation.SelectedIndexChanged -= OnOrganisationSelectedIndexChanged;

                try
                {
                    cbOrganisation.Items.Clear();
                    cbOrganisation.Items.AddRange(newList.ToArray());
                    // Restores the previous choice by position. With orgList [A,B] and B
                    // previously chosen, IndexOf gives 1 and the selection is 2. A choice that is
                    // gone, or was "(All)", gives -1 and so selects "(All)" at 0.
                    cbOrganisation.SelectedIndex = Array.IndexOf(orgList, organisation) + 1;
                }

                finally
                {
                    cbOrganisation.SelectedIndexChanged += OnOrganisationSelectedIndexChanged;
                }
            }
        }

        private string[] GetOrganisations()
        {
            // One entry per distinct UserOrganisation, sorted with the default string comparer.
            var orgList = ObjectsFactory.AllUsers.Select(usr => usr.UserOrganisation).Distinct().ToArray();
            Array.Sort(orgList);

            return orgList;
        }

        private void ObjectsFactory_UserObjectPropertyChanged(object sender, EventArgs e)
        {
            ApplyFilter();
        }

        private void OnUsersFilterSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            ApplyFilter();
        }

        private void OnCheckEditEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            ApplyFilter();
        }

        private void AllUsers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RefreshOrganisations();
            ApplyFilter();
        }

        private void OnOrganisationSelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Counted before UnselectAll. If unselecting removed rows, the selection-changed
            // handler is left to apply the filter, so ApplyFilter is called here only when the
            // count is unchanged, which avoids a second pass.
            var selCount = tvFilter.DataControl.SelectedItems.Count;

            var organisation = ((ComboBoxEditItem)cbOrganisation.SelectedItem).Tag as string;
            // Single quotes are doubled for the criteria string, so A'B becomes 'A''B'. "(All)"
            // clears the grid filter.
            gcFilter.FilterString = organisation == null ? string.Empty : string.Format("[UserOrganisation] = '{0}'", organisation.Replace("'", "''"));

            // Without this, rows hidden by the new organisation filter would stay selected and
            // keep narrowing the user list.
            tvFilter.UnselectAll();

            if (selCount == tvFilter.DataControl.SelectedItems.Count)
                ApplyFilter();
        }

        private void ApplyFilter()
        {
            // .Value throws if a check box is in its null state.
            var includePriredorUsers = cePriredorUsers.IsChecked.Value;
            var includeDisabledUsers = ceDisabledUsers.IsChecked.Value;
            var includeInactiveUsers = ceInactiveUsers.IsChecked.Value;

            var organisation = ((ComboBoxEditItem)cbOrganisation.SelectedItem).Tag as string;

            // Null means no rows are selected, which the predicate treats as no restriction.
            // Keying by UserId makes each check a lookup, and a UserId selected twice would make
            // Add throw.
            Dictionary<int, TORBEVIKUser> selectedUsers = null;
            if (tvFilter.DataControl.SelectedItems.Count > 0)
            {
                selectedUsers = new Dictionary<int, TORBEVIKUser>();
                foreach (TORBEVIKUser selectedUser in tvFilter.DataControl.SelectedItems)
                    selectedUsers.Add(selectedUser.UserId, selectedUser);
            }

            // A user passes only when every active restriction holds. For example, with inactive
            // users unchecked, a user whose LastLoginDate is null is excluded.
            Func<TORBEVIKUser, bool> predicateUser = user =>
                (includeDisabledUsers || user.Enabled) &&
                (includeInactiveUsers || user.LastLoginDate != null) &&
                (includePriredorUsers || !user.IsPriredorUser) &&
                (organisation == null || string.Equals(organisation, user.UserOrganisation)) &&
                (selectedUsers == null || selectedUsers.ContainsKey(user.UserId));

            CommonUtils.FilterCollection(ref filteredUsers, predicateUser, ObjectsFactory.AllUsers);

            // Relations are kept only for users already in filteredUsers, so this must follow the
            // user step. CanAdminFeature then limits them by feature.
            Func<UserFeature, bool> predicateUserFeature = uf => filteredUsers.Contains(uf.User) && WebServiceSettings.CanAdminFeature(uf.FeatureId);
            CommonUtils.FilterCollection(ref filteredUserFeatures, predicateUserFeature, ObjectsFactory.UserFeatureRelations);

            // Same pattern as the feature list, limited by CanAdminRole on the relation's role.
            Func<UserRole, bool> predicateUserRole = ur => filteredUsers.Contains(ur.User) && WebServiceSettings.CanAdminRole(ur.Role.RoleId);
            CommonUtils.FilterCollection(ref filteredUserRoles, predicateUserRole, ObjectsFactory.UserRoleRelations);
        }

        public ObservableCollectionEx<TORBEVIKUser> FilteredUsers
        {
            // Reading any of the three properties before Loaded runs Initialize early, so the
            // caller gets a filled collection instead of null.
            get
            {
                if (initialized == false)
                    Initialize();

                return filteredUsers;
            }
        }

        public ObservableCollectionEx<UserFeature> FilteredUserFeatures
        {
            get
            {
                if (initialized == false)
                    Initialize();

                return filteredUserFeatures;
            }
        }

        public ObservableCollectionEx<UserRole> FilteredUserRoles
        {
            get
            {
                if (initialized == false)
                    Initialize();

                return filteredUserRoles;
            }
        }
    }
}
