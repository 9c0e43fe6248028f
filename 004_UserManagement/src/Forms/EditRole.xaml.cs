/*
 * Edits an existing role. The role's name, description and access level id are loaded into the
 * embedded RoleDetailsControl, and on OK they are sent with the original role to
 * ObjectsController.UpdateRole. The three properties only forward to that control. The window
 * closes only on UpdateOk. Invalid-field and failed results show a message and leave the dialog
 * open for correction, and a null result leaves it open silently.
 */
namespace UserManagement.Forms {
    using System;
    using System.Windows;
    using System.Windows.Input;

    using Business;

    using UserManagement.UserManagementServiceReference;


    /// <summary>
    /// Interaction logic for EditRole.xaml
    /// </summary>
    public partial class EditRole : Window {

        #region Data

        /// <summary>
        /// Passed unchanged to UpdateRole alongside the edited values.
        /// </summary>
        private TORBEVIKRole role;

        #endregion


        #region c'tor.

        public EditRole(TORBEVIKRole role) {
            InitializeComponent();

            if (role == null) {
                throw new System.ArgumentNullException();
            }

            this.role = role;
            RoleName = role.RoleName;
            Description = role.RoleDescription;
            // The control stores this as a zero-based combo index, so an access level id of 3
            // selects the third entry.
            UserLevel = role.RoleAccessLevelId;

            // Sets the initial OK state, so a role loaded with an empty name starts with OK
            // disabled.
            CheckControls();

            Loaded += (sender, e) => this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        #endregion c'tor.


        #region private methods.

        private void CheckControls() {
            // Only the title gates the button; the full editor validation runs on OK.
            btnOk.IsEnabled = rdRoleDetails.teTitle.Text != "";
        }

        #endregion private methods.


        #region properties.

        public string RoleName {
            get {
                return rdRoleDetails.RoleName;
            }

            set {
                rdRoleDetails.RoleName = value;
            }
        }

        public string Description {
            get {
                return rdRoleDetails.Description;
            }

            set {
                rdRoleDetails.Description = value;
            }
        }

        public int UserLevel {
            get {
                return rdRoleDetails.UserLevel;
            }

            set {
                rdRoleDetails.UserLevel = value;
            }
        }

        #endregion properties.


        #region events.

        private void btnOk_Click(object sender, RoutedEventArgs e) {
            // Passing true also attaches the title-not-empty rule, so an empty title is flagged in
            // the editor instead of being sent.
            if (rdRoleDetails.CheckAllControlsValid(true)) {
                var res = ObjectsController.UpdateRole(this.role, this.RoleName, this.Description, this.UserLevel);

                if (res == null) {
                    return;
                }

                switch (res.ResultCode) {
                    case UpdateRoleResult.UpdateRoleResults.UpdateOk:
                        Close();
                        break;

                    // Shows the server's field value as it comes, without mapping it to a label.
                    case UpdateRoleResult.UpdateRoleResults.InvalidField: {
                        MessageBox.Show(string.Format("Could not update role because of invalid value of {0} field.", res.InvalidField), "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        break;
                    }

                    case UpdateRoleResult.UpdateRoleResults.UpdateFailed:
                        MessageBox.Show("Update role failed.", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        break;

                    // Any other result code throws.
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// KeyUp bubbles up from every editor inside the control, so the button follows each
        /// keystroke in the title.
        /// </summary>
        private void rdRoleDetails_KeyUp(object sender, KeyEventArgs e) {
            CheckControls();
        }

        #endregion events.

    }
}
