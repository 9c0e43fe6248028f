/*
 * Shows the login window for the user management program and opens the next window once the user
 * is authenticated. The constructor checks how the web service settings file was parsed, shows an
 * error and requests shutdown if it is missing or malformed, and otherwise prefills the stored
 * user name. It then starts a session monitor whose lock event ends the process. The OK button
 * calls TryLogin, which authenticates through the service's Login or LoginManageSelf and branches
 * on the result code. If a password change is required, the password is changed in a SetPassword
 * dialog and the login is retried recursively; on success the result goes to AppState and the
 * monitor is handed to the next window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using UserManagement.Classes;
using UserManagement.Forms;
using UserManagement.Localization;
using NLog;
using Priredor.TORBEVIK.Infrastructure.Services;
using Priredor.TORBEVIK.Modules.Common.Events;
using Priredor.TORBEVIK.Modules.Common.Helpers;
using MessageBox = System.Windows.MessageBox;

namespace UserManagement
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login
    {
        #region Global variables
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Created once per login window; after a successful login the same instance is passed on
        /// to the window that is opened.
        /// </summary>
        private readonly UserSessionMonitorService _userSessionMonitorService = new UserSessionMonitorService();
        private ILocalizations _localizations;
        #endregion

        #region Constructor
        public Login()
        {
            // Runs after the constructor and layout, so the title and focus changes happen on a
            // window that already has its elements.
            Loaded += (sender, e) =>
            {
                _localizations = new Localizations();

                if (WebServiceSettings.ManagingSelf)
                    Title = _localizations.GetLocalization("UserInformation_LoginTitle");
                else
                    Title = _localizations.GetLocalization("UserManagement_LoginTitle");

                // By default, the focus is set to the OK Button.
                // Move the focus to the next element in the tab order,
                // resulting in the user name field getting focus.
                MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                // If the user name field contains a value,
                // move the focus again, resulting in the password field getting focus.
                if (!string.IsNullOrEmpty(teUserName.Text))
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            };

            // Needed here as well because the settings error messages below are shown before
            // Loaded fires.
            _localizations = new Localizations();

            string userName = null;
            // userName is set only in the Success state, so in every other state the user name
            // field keeps whatever the XAML gives it.
            try
            {
                // Configuration file not found.
                if (WebServiceSettings.ParseError == SettingsParseState.FileNotFound)
                {
                    MessageHelper.ShowError(_localizations.GetLocalization("StartupError_Message"),
                                    _localizations.GetLocalization("StartupError_Caption"));
                    Application.Current.Shutdown();
                }
                // Configuration file has wrong format.
                if (WebServiceSettings.ParseError == SettingsParseState.InvalidFileFormat)
                {
                    MessageHelper.ShowError(_localizations.GetLocalization("InvalidSessionFile_Message"),
                                    _localizations.GetLocalization("StartupError_Caption"));
                    Application.Current.Shutdown();
                }
                // Configuration file was parsed with success.
                if (WebServiceSettings.ParseError == SettingsParseState.Success)
                    userName = WebServiceSettings.UserName;
            }
            catch (Exception)
            {
                // Any exception while reading the settings state is reported with the fatal
                // startup message rather than the specific ones above.
                MessageHelper.ShowError(_localizations.GetLocalization("FatalStartupError_Message"),
                                _localizations.GetLocalization("StartupError_Caption"));
                Application.Current.Shutdown();
            }

            // The named controls such as teUserName are only created here, so the prefill below
            // must come after this call.
            InitializeComponent();

            if (userName != null)
                teUserName.Text = userName;

            // The handler is subscribed right after the server starts, so a lock reported while
            // the login window is open ends the process.
            _userSessionMonitorService.StartServer(WebServiceSettings.SessionGuid, WebServiceSettings.ProcessId);
            _userSessionMonitorService.LockedEvent += OnLockUser;
        }
        #endregion

        /// <summary>
        /// Ends the process with exit code 0. It is detached before the next window opens on a
        /// successful login.
        /// </summary>
        private void OnLockUser(object sender, IdleUserEventArgs e)
        {
            Environment.Exit(0);
        }

        #region Events

        // OK Button
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // A failed login clears only the password, and the user name is kept for the next
            // attempt.
            if (TryLogin(teUserName.Text, pbPassword.Password))
                Close();
            else
                pbPassword.Password = string.Empty;
        }

        // Central login logic
        private bool TryLogin(string userName, string password)
        {
            // Disables the window while the synchronous service call runs. The finally block turns
            // it back on for every return path, including nested retries.
            IsEnabled = false;
            try
            {
                UserManagementServiceReference.LoginResult loginResult;

                // The stopwatch covers only the service call, and its duration is logged at Info
                // level.
                var stopwatch = System.Diagnostics.Stopwatch.StartNew();
                if (WebServiceSettings.ManagingSelf)
                    loginResult = AppState.WebServiceClient.LoginManageSelf(userName, password, "dummydongle");
                else
                    loginResult = AppState.WebServiceClient.Login(userName, password, "dummydongle");
                stopwatch.Stop();
                Logger.Info(string.Format("Authenticated in: {0} Milliseconds", stopwatch.ElapsedMilliseconds));

                // Any result code not handled below throws InvalidOperationException. The catch
                // block then reports it as a communication error.
                switch (loginResult.ResultCode)
                {
                    case UserManagementServiceReference.LoginResult.LoginResults.InsufficientPrivileges: // User doesn't have privileges
                        MessageHelper.ShowError(_localizations.GetLocalization("LoginError_Message"),
                                            _localizations.GetLocalization("LoginError_Caption"));
                        return false;
                    case UserManagementServiceReference.LoginResult.LoginResults.LoginFailed: // User doesn't exist or incorrect password
                        MessageHelper.ShowError(_localizations.GetLocalization("IncorrectUser_Message"),
                                            _localizations.GetLocalization("IncorrectUser_Caption"));
                        return false;
                    case UserManagementServiceReference.LoginResult.LoginResults.NeedPasswordChange: // Password needs changing
                        // Need to change password
                        MessageBox.Show(_localizations.GetLocalization("ChangePassword_Message"),
                                        _localizations.GetLocalization("ChangePassword_Caption"));
                        // The login window is hidden rather than closed so that it can be shown
                        // again if the change or the retry fails.
                        Visibility = Visibility.Hidden;
                        // The result is stored before the dialog opens, so AppState holds this
                        // login result while the password change runs.
                        AppState.SetLoginResult(loginResult);
                        var changedPassword = null as String;
						// The callback shows the service's message and returns false when the
						// change fails. It returns true only after the new password has been
						// stored in changedPassword.
						SetPassword setPassword = new SetPassword(userName, (oldPassword, newPassword) =>
                        {
                            // Only the user name is set on the user object sent with the old and
                            // new passwords.
                            var userEdit = new UserManagementServiceReference.TORBEVIKUser();
                            userEdit.UserName = userName;
                            var result = AppState.WebServiceClient
                                .ChangeUserPassword(userEdit, oldPassword, newPassword);
                            if (result == null || result.ResultCode == UserManagementServiceReference.SetPasswordResult.SetPasswordResults.Error)
                            {
                                MessageHelper.ShowError(
                                    _localizations.GetLocalization("ChangingPasswordFailed_Message"),
                                    _localizations.GetLocalization("ChangingPasswordFailed_Caption"),
                                    result == null ? string.Empty : result.Message);
                                return false;
                            }
                            MessageBox.Show(_localizations.GetLocalization("ChangingPasswordSuccess_Message"),
                                            _localizations.GetLocalization("ChangingPasswordSuccess_Caption"));
                            changedPassword = newPassword;
                            return true;
                        });
                        // The hidden login window is made the owner, and the dialog is shown in
                        // the taskbar because its owner is not visible.
                        setPassword.Owner = this;
                        setPassword.ShowInTaskbar = true;
                        // ShowDialog returns a nullable bool. Null or false means no successful
                        // change, so the login window is shown again and false clears the password
                        // field. On success the login is retried with the new password, which runs
                        // this whole method again; if that retry fails, the window is shown again too.
                        var dialogResult = setPassword.ShowDialog();
                        // If user put in new valid password -> try to login
                        if (dialogResult != null && dialogResult.Value && TryLogin(userName, changedPassword))
                            return true;
                        Visibility = Visibility.Visible;
                        return false;
                    case UserManagementServiceReference.LoginResult.LoginResults.LoginOk: // Log in user. 
                        // set important login information
                        AppState.SetLoginResult(loginResult);

                        // The user name is stored in lower case, whatever case was typed.
                        WebServiceSettings.AdminUserName = userName.ToLower();
                        if (WebServiceSettings.ManagingSelf)
                        {
                            // Stop listening for idle users
                            _userSessionMonitorService.LockedEvent -= OnLockUser;
                            // The monitor service is passed on, so the user information window
                            // continues using the session server that was started in the
                            // constructor.
                            var userInfo = new UserInformation(userName, _userSessionMonitorService);
                            userInfo.Show();
                        }
                        else
                        {
                            _userSessionMonitorService.LockedEvent -= OnLockUser;
                            var mainWindow = new MainWindow(_userSessionMonitorService);
                            // The new window is set as the application's main window before
                            // btnOk_Click closes the login window on the true return.
                            Application.Current.MainWindow = mainWindow;
                            mainWindow.Show();
                        }

                        // Returning true makes btnOk_Click close this window, and the window
                        // opened above stays.
                        return true;
                    default:
                        throw new InvalidOperationException();
                }
            }
            catch (Exception e)
            {
                // The message shows the localized text, a space, and then the exception message
                // and stack trace run together.
                MessageHelper.ShowError(_localizations.GetLocalization("ComWithServiceError_Message") + " " + e.Message + e.StackTrace,
                                    _localizations.GetLocalization("ComWithServiceError_Caption"));
                return false;
            }
            finally
            {
                // This runs after every attempt, also when an inner TryLogin has already
                // re-enabled the window, and then gives focus back to it.
                IsEnabled = true;
                Focus();
            }
        }
        // Cancel Button
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window without calling the service.
            Close();
        }

        private void teUserName_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all on focus means typing replaces the prefilled user name instead of
            // adding to it.
            teUserName.SelectAll();
        }

        private void pbPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            // This does the same for the password box, so a new password replaces any leftover
            // characters.
            pbPassword.SelectAll();
        }
        #endregion
    }
}
