/*
 * A user control that shows the visible roles in a grid and narrows the lists of roles, user-role
 * links and role-feature links to the rows selected there. Initialization runs once, either on
 * Loaded outside design mode or on the first read of any filtered property. It binds the grid and
 * then subscribes to changes in the role list and in the grid selection. Each of those events
 * reruns ApplyFilter, which rebuilds the three filtered collections held in fields.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UserManagement.Business;
using UserManagement.Classes;

namespace UserManagement.Controls
{
    /// <summary>
    /// Interaction logic for RolesFilter.xaml
    /// </summary>
    public partial class RolesFilter : UserControl
    {
        /// <summary>
        /// Guards Initialize so the handlers are attached only once, since both Loaded and every
        /// property getter call it.
        /// </summary>
        private bool initialized = false;
        private ObservableCollectionEx<UserManagementServiceReference.TORBEVIKRole> filteredRoles;
        private ObservableCollectionEx<RoleFeature> filteredRoleFeatures;
        private ObservableCollectionEx<UserRole> filteredRoleUsers;

        public RolesFilter()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(RolesFilter_Loaded);
        }

        void RolesFilter_Loaded(object sender, RoutedEventArgs e)
        {
            if (!CommonUtils.IsDesignMode)
                Initialize();
        }

        public ObservableCollectionEx<UserManagementServiceReference.TORBEVIKRole> FilteredRoles
        {
            // Reading a property before Loaded still triggers the first filter pass.
            get { if (!initialized) Initialize(); return filteredRoles; }
        }
        public ObservableCollectionEx<RoleFeature> FilteredRoleFeatures
        {
            get { if (!initialized) Initialize(); return filteredRoleFeatures; }
        }
        public ObservableCollectionEx<UserRole> FilteredRoleUsers
        {
            get { if (!initialized) Initialize(); return filteredRoleUsers; }
        }

        private void Initialize()
        {
            if (this.initialized)
                return;
            // Set before any work so that a repeated call returns immediately.
            this.initialized = true;

            this.gcFilter.DataSource = ObjectsFactory.VisibleRoles;
            ObjectsFactory.VisibleRoles.CollectionChanged += new NotifyCollectionChangedEventHandler(VisibleRoles_CollectionChanged);

            // Clearing the selection before subscribing raises no handler call, and the first
            // ApplyFilter then sees no selected rows.
            tvFilter.UnselectAll();
            tvFilter.SelectionChanged += new GridSelectionChangedEventHandler(tvFilter_SelectionChanged);

            ApplyFilter();
        }

        void VisibleRoles_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ApplyFilter();
        }

        private void tvFilter_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        { ApplyFilter(); }
        private void ApplyFilter()
        {
            // Keyed by RoleId; ToDictionary throws if two selected rows share a RoleId.
            var selectedRoles = tvFilter.SelectedRows.Cast<UserManagementServiceReference.TORBEVIKRole>().ToDictionary(role => role.RoleId);
            // check
            var checkRoleSelected = new Func<UserManagementServiceReference.TORBEVIKRole, bool>(role =>
            {
                // The permission check comes first, so a selected role the user cannot administer
                // is still excluded, while an empty selection admits every administrable role.
                if (!WebServiceSettings.CanAdminRole(role.RoleId)) return false;
                else if (selectedRoles.Count == 0)
                    return true;
                else
                    return selectedRoles.ContainsKey(role.RoleId);
            });
            // A link also needs an administrable feature; for example, a selected role linked to a
            // feature the user cannot administer is dropped.
            var checkRoleFeatSelected = new Func<RoleFeature, bool>(rf =>
            {
                if (!WebServiceSettings.CanAdminRole(rf.Role.RoleId) ||
                    !WebServiceSettings.CanAdminFeature(rf.FeatureId)) return false;
                else if (selectedRoles.Count == 0)
                    return true;
                else
                    return selectedRoles.ContainsKey(rf.Role.RoleId);
            });

            CommonUtils.FilterCollection(ref filteredRoles, checkRoleSelected, ObjectsFactory.AllRoles, null);
            // Users are filtered only through their role.
            CommonUtils.FilterCollection(ref filteredRoleUsers, ur => checkRoleSelected(ur.Role), ObjectsFactory.UserRoleRelations, null);
            CommonUtils.FilterCollection(ref filteredRoleFeatures, rf => checkRoleFeatSelected(rf), ObjectsFactory.RoleFeatureRelations, null);
        }
    }
}
