/*
 * A dialog that creates a role from the title, description and level entered in the embedded
 * rdRoleDetails control, plus an optional base role picked from a combo box. The constructor fills
 * the combo box and disables OK until a title is typed. Each KeyUp in the details control re-runs
 * that check. On OK, the fields are validated first, then ObjectsController.CreateRole is called.
 * The window closes only when the result is CreatedOk; other results show an error and leave it
 * open.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using UserManagement.Business;
using UserManagement.Classes;
using UserManagement.UserManagementServiceReference;
using Priredor.TORBEVIK.Modules.Common.Helpers;

namespace UserManagement.Forms
{
    public partial class AddRole : Window
    {
        public AddRole()
        {
            // The handler is attached before InitializeComponent. It moves focus to the next
            // focusable element once the window has loaded.
            this.Loaded += (sender, args) => { MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next)); };
            InitializeComponent();
            InitializeUserRoles();
            // The title starts empty, so OK starts disabled.
            CheckControls();
        }

        /// <summary>
        /// Called from the constructor and on every KeyUp. OK is enabled exactly when the title
        /// text is non-empty. No other field is checked here.
        /// </summary>
        private void CheckControls()
        {
            btnOk.IsEnabled = rdRoleDetails.teTitle.Text != "";
        }

        private void InitializeUserRoles()
        {
            // The "(None)" entry at index 0 has a null Tag, so choosing it yields a null BaseRole.
            // Only roles the current user may administer, according to CanAdminRole, are listed
            // after it.
            var allRoles = ObjectsFactory.AllRoles;
            ceBaseRole.Items.Add
            (
                new ComboBoxEditItem()
                {
                    Content = "(None)",
                    Tag = null
                }
            );
            foreach (var role in allRoles)
            {
                if (WebServiceSettings.CanAdminRole(role.RoleId))
                {
                    ceBaseRole.Items.Add
                    (
                        new ComboBoxEditItem()
                        {
                            Content = role.RoleName,
                            Tag = role
                        }
                    );
                }
            }
            ceBaseRole.SelectedIndex = 0;
        }

        public string RoleName { get { return rdRoleDetails.RoleName; } set { rdRoleDetails.RoleName = value; } }
        public string Description { get { return rdRoleDetails.Description; } set { rdRoleDetails.Description = value; } }
        public int UserLevel { get { return rdRoleDetails.UserLevel; } set { rdRoleDetails.UserLevel = value; } }
        /// <summary>
        /// Set only when OK is clicked and validation passes. It stays null until then, and also
        /// when "(None)" is selected.
        /// </summary>
        public TORBEVIKRole BaseRole { get; private set; }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (rdRoleDetails.CheckAllControlsValid(true))
            {
                // 'as' turns the null Tag of "(None)" into a null BaseRole rather than throwing.
                BaseRole = ((ComboBoxEditItem)ceBaseRole.SelectedItem).Tag as TORBEVIKRole;
                var result = ObjectsController.CreateRole(RoleName, Description, UserLevel, BaseRole);
                // A null result is treated as CreateFailed, so result is dereferenced only in
                // cases where it is non-null. Any result code not listed here does nothing, and
                // the window stays open.
                switch (result == null ? CreateRoleResult.CreateRoleResults.CreateFailed : result.ResultCode)
                {
                    case CreateRoleResult.CreateRoleResults.CreatedOk:
                        Close();
                        break;
                    case CreateRoleResult.CreateRoleResults.CreateFailed:
                        MessageHelper.ShowError("Failed creating role.", "Error");
                        break;
                    case CreateRoleResult.CreateRoleResults.InvalidField:
                        MessageHelper.ShowError("Invalid field: " + result.InvalidField.ToString(), "Error");
                        break;
                    case CreateRoleResult.CreateRoleResults.RoleExists:
                        MessageHelper.ShowError("Role already exists.", "Error");
                        break;
                };
            }
        }

        private void rdRoleDetails_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            CheckControls();
        }
    }
}
