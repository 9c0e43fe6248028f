/*
 * Window for the signed-in user to edit their own details and password. The constructor loads the
 * user by name from the web service using the session token and fills the details control. The OK
 * button stays enabled only while that control reports IsValid. A session lock opens a modal
 * locked window over this one, and an unlock closes it. OK saves through
 * ObjectsController.EditUser and keeps the user's current Enabled flag and roles. The password
 * button opens a SetPassword dialog whose callback stores the new password.
 */
using System;
using System.Windows;
using Priredor.TORBEVIK.Infrastructure.Services;
using Priredor.TORBEVIK.Modules.Common.Events;
using Priredor.TORBEVIK.Modules.Common.Helpers;
using UserManagement.Business;
using UserManagement.Classes;
using UserManagement.Forms;
using UserManagement.Localization;
using UserManagement.UserManagementServiceReference;

namespace UserManagement
{
    /// <summary>
    /// Lets the logged-in user edit his own details and set his own password.
    /// </summary>
    public partial class UserInformation : Window
    {
        private readonly ILocalizations _localizations = new Localizations();
        private readonly UserSessionMonitorService _userSessionMonitorService;
        private readonly TORBEVIKUser _user;
        /// <summary>
        /// Holds the locked window while the session is locked, and null otherwise; OnUnlockUser
        /// closes it and clears the field.
        /// </summary>
        private UserLockedWindow _lockedWarningWindow;

        public UserInformation(string userName, UserSessionMonitorService userSessionMonitorService)
        {
            InitializeComponent();

            _user = AppState.WebServiceClient.GetTorbevikUserByInit(userName, AppState.SessionToken);
            uicUserInformation.InitializeData(_user);
            // Set once here because the handler below reacts only to later IsValid changes.
            btnOk.IsEnabled = uicUserInformation.IsValid;
            uicUserInformation.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsValid")
                    btnOk.IsEnabled = uicUserInformation.IsValid;
            };

            _userSessionMonitorService = userSessionMonitorService;
            _userSessionMonitorService.LockedEvent += OnLockUser;
            _userSessionMonitorService.UnlockedEvent += OnUnlockUser;
        }

        private void OnLockUser(object sender, IdleUserEventArgs e)
        {
            // BeginInvoke queues the work on this window's dispatcher, so the event raiser does
            // not wait while ShowDialog blocks until an unlock closes the window.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _lockedWarningWindow = new UserLockedWindow();
                _lockedWarningWindow.Owner = this;
                _lockedWarningWindow.ShowDialog();
            }));
        }

        private void OnUnlockUser(object sender, UnlockUserEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_lockedWarningWindow != null)
                {
                    _lockedWarningWindow.Close();
                    _lockedWarningWindow = null;
                }
            }));
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            var result = ObjectsController.EditUser(_user, uicUserInformation.Initials, uicUserInformation.FirstName, uicUserInformation.Surname,
                uicUserInformation.Organisation, uicUserInformation.Email, _user.Enabled, _user.TorbevikRoles);
            // Both a null result and any result code other than UpdateOk count as failure.
            if (result != null && result.ResultCode == UpdateUserResult.UpdateUserResults.UpdateOk)
                Close();
            else
                MessageHelper.ShowError("Update user failed", "Error");
        }

        private void btnChangePassword_Click(object sender, RoutedEventArgs e)
        {
            var setPassword = new SetPassword(_user.UserName, newPassword =>
            {
                var result = ObjectsController.SetTorbevikUserPassword(_user, newPassword);
                // The callback returns true only for an Ok result. Otherwise it shows the error
                // with the server message, or with empty text when no result came back, and
                // returns false.
                if (result != null && result.ResultCode == SetPasswordResult.SetPasswordResults.Ok)
                    return true;
                MessageHelper.ShowError(_localizations.GetLocalization("ChangingPasswordFailed_Message"),
                    _localizations.GetLocalization("ChangingPasswordFailed_Caption"), result == null ? string.Empty : result.Message);
                return false;
            });
            setPassword.Owner = this;
            setPassword.ShowDialog();
        }
    }
}
