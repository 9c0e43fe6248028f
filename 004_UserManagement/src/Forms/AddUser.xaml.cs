/*
 * A dialog that creates a user from the fields of the embedded udUserDetails control and two
 * password boxes. OK is enabled only while the details report IsValid and both passwords are
 * non-empty and equal. That check is re-run on PropertyChanged for "IsValid" and on key and text
 * events in either password box. On OK, the details are validated again and
 * ObjectsController.CreateUser is called. The window closes only on CreatedOk.
 */
using System.Windows;
using UserManagement.Business;
using Priredor.TORBEVIK.Modules.Common.Helpers;

namespace UserManagement.Forms
{
    public partial class AddUser : Window
    {
        public AddUser()
        {
            InitializeComponent();
            // Passing null sets up the details control for a new user.
            udUserDetails.InitializeData(null);
            udUserDetails.PropertyChanged += udUserDetails_PropertyChanged;
            Loaded += (s, a) => { MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First)); };
            pbPassword.PreviewKeyUp += (a, b) => { CheckOkButton(); };
            pbPassword.PreviewTextInput += (a, b) => { CheckOkButton(); };
            pbConfirmPassword.PreviewKeyUp += (a, b) => { CheckOkButton(); };
            pbConfirmPassword.PreviewTextInput += (a, b) => { CheckOkButton(); };
            ContentRendered += AddUser_ContentRendered;
            // Starts disabled, because the confirm password is empty.
            CheckOkButton();
        }

        void udUserDetails_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsValid")
            {
                CheckOkButton();
            }
        }

        private void CheckOkButton()
        {
            // A password of "" in both boxes still leaves OK disabled, because the confirm box
            // must be non-empty.
            btnOk.IsEnabled =
            (
                udUserDetails.IsValid &&
                !string.IsNullOrEmpty(pbConfirmPassword.Password) &&
                pbConfirmPassword.Password == pbPassword.Password
            );
        }

        /// <summary>
        /// Switching to manual sizing after the first render fixes the measured size. Raising
        /// RolesListMaxHeight afterwards no longer grows the window to fit the roles list.
        /// </summary>
        void AddUser_ContentRendered(object sender, System.EventArgs e)
        {
            SizeToContent = SizeToContent.Manual;
            // Width is capped at whichever is larger, 350 or the rendered width.
            MaxWidth = System.Math.Max(350D, ActualWidth);
            MinHeight = ActualHeight - 74D;
            udUserDetails.RolesListMaxHeight = 10000D;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Repeats the match check from CheckOkButton and reports a mismatch explicitly.
            if (pbPassword.Password != pbConfirmPassword.Password)
            {
                MessageHelper.ShowError("Passwords do not match", "Error");
                return;
            }

            // AddNewUser runs only when validation passes, because && short-circuits.
            if (udUserDetails.CheckAllControlsValid() && AddNewUser())
            {
                Close();
            }
        }

        private bool AddNewUser()
        {
            var result = ObjectsController.CreateUser(udUserDetails.Initials, udUserDetails.FirstName, udUserDetails.Surname, udUserDetails.Organisation, udUserDetails.Email, udUserDetails.HasAccess, udUserDetails.Roles, pbPassword.Password);
            if (result != null && result.ResultCode == UserManagementServiceReference.CreateUserResult.CreateUserResults.CreatedOk)
            {
                return true;
            }
            else
            {
                // A null result shows an empty message under the "User creation failed" title.
                MessageHelper.ShowError(result == null ? string.Empty : result.Message, "User creation failed");
                return false;
            }
        }
    }
}
