/*
 * Main window of a user and role administration tool. It binds filtered user, role and feature
 * collections to grids and routes toolbar commands to a shared controller that holds pending
 * edits; dialogs, refresh and closing first offer to save those edits. Editor and removal guards
 * stop an administrator who is not a super administrator from taking a feature away from the last
 * role they administer that grants it. It also tracks input: counted mouse or keyboard input
 * restarts an idle timer and is reported to the session monitor service at most once per interval.
 * The service's locking event starts a one-second countdown, its locked event shows a modal
 * warning and its unlocked event closes it.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using UserManagement.Business;
using UserManagement.Classes;
using UserManagement.Forms;
using UserManagement.UserManagementServiceReference;
using Priredor.TORBEVIK.Infrastructure.Services;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Localization;
using Priredor.TORBEVIK.Modules.Common.Events;
using Priredor.TORBEVIK.Modules.Common.Helpers;

namespace UserManagement
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // Translations
        private readonly ILocalizations _localizations;

        /// <summary>
        /// Interval, in seconds, of the idle timer; when it elapses IdleDetected only refreshes the
        /// stored pointer position.
        /// </summary>
        private readonly int _timeoutExpiry = 10;
        /// <summary>
        /// Minimum seconds between activity reports. The check is strictly greater, so with 10 a
        /// report goes out only after more than 10 seconds have passed since the last one.
        /// </summary>
        private readonly int _activityNotificationInterval = 10;
        /// <summary>
        /// Modal warning shown while the service reports the session as locked;
        /// ShowWarningLockedWindow creates it and HideWarningLockedWindow clears it.
        /// </summary>
        private Forms.UserLockedWindow lockedWarningWindow;

        /// <summary>
        /// UTC time of the last activity report. Starting at construction time means the first
        /// report waits until more than the interval has passed after the window was built.
        /// </summary>
        private DateTime _lastActivity = DateTime.UtcNow;

        /// <summary>
        /// Pointer position relative to this window at the last counted input or idle tick, used to
        /// drop mouse events with no movement and no pressed button.
        /// </summary>
        private Point _lastMousePosition = new Point(0, 0);

        /// <summary>
        /// DispatcherTimer ticks run on the dispatcher thread that created the timer, so the
        /// handlers can use these fields without locking.
        /// </summary>
        private DispatcherTimer _timerInactivity;
        private DispatcherTimer _timerTimeToLock;
        /// <summary>
        /// Seconds left before the countdown locks the session; loaded from the locking event and
        /// decremented once per tick.
        /// </summary>
        private int _counterToLock;
        /// <summary>
        /// Set by the locked event or by the countdown reaching zero, and cleared only by the
        /// unlocked event. While it is set, ActivityDetected ignores all input.
        /// </summary>
        private bool _sessionLocked;

        private UserSessionMonitorService _userSessionMonitorService;

        /// <summary>
        /// The timers are created before the service events are subscribed, so the event handlers
        /// always find them built.
        /// </summary>
        public MainWindow(UserSessionMonitorService userSessionMonitorService)
        {
            _localizations = new Localizations();
            // Two translation files are loaded into the same localization object; later lookups
            // use keys from both.
            _localizations.SetLocalizations(WebServiceSettings.ProjectDir, WebServiceSettings.SysDir, WebServiceSettings.Language, "WPF_UserManagement.txt");
            _localizations.SetLocalizations(WebServiceSettings.ProjectDir, WebServiceSettings.SysDir, WebServiceSettings.Language, "WPF_Reporting.txt");

            InitializeComponent();

            // InputManager.Current raises PreProcessInput for input routed anywhere on this
            // thread, not only for input aimed at this window.
            System.Windows.Input.InputManager.Current.PreProcessInput += new PreProcessInputEventHandler(ActivityDetected);

            InitializeUserIdleCheckerTimer();
            InitializeTimerUserSessionToBeLocked();

            _userSessionMonitorService = userSessionMonitorService;
            _userSessionMonitorService.UnlockedEvent += OnUnlockUser;
            _userSessionMonitorService.LockedEvent += OnLockUser;
            _userSessionMonitorService.LockingEvent += OnLockingUser;

            // The grids are bound in InitializeData, which is handed to the client's batch call
            // rather than called directly.
            AppState.WebServiceClient.InvokeBatchOperation(InitializeData, 3);
            // Activating on Loaded brings the window to the front once it is ready.
            Loaded += (s, a) => { Activate(); };
        }

         /// <summary>
         /// Countdown driven by the one-second timer. Example: with _counterToLock at 3, the ticks
         /// at 1, 2 and 3 seconds log 3, 2 and 1, and the tick at 4 seconds marks the session
         /// locked and stops the timer. This path sets the flag but does not open the warning
         /// window.
         /// </summary>
         private void TimerTimeToLock_Tick(object sender, EventArgs e)
        {
            if (_counterToLock == 0)
            {
                Console.WriteLine("User session locked! Please use the main application to unlock session.");
                _sessionLocked = true;

                if(_timerTimeToLock != null)
                    _timerTimeToLock.Stop();
            }
            else
            {
                Console.WriteLine("Locking user in " + _counterToLock + " seconds");
                _counterToLock--;
            }
        }

        /// <summary>
        /// Created stopped; OnLockingUser starts it, and counted input, the locked event and the
        /// unlocked event stop it.
        /// </summary>
        private void InitializeTimerUserSessionToBeLocked()
        {
            _timerTimeToLock = new DispatcherTimer();
            _timerTimeToLock.Interval = TimeSpan.FromSeconds(1);
            _timerTimeToLock.Tick += TimerTimeToLock_Tick;
        }

        /// <summary>
        /// Not started here; the first counted input starts it.
        /// </summary>
        private void InitializeUserIdleCheckerTimer()
        {
            _timerInactivity = new DispatcherTimer();
            _timerInactivity.Interval = TimeSpan.FromSeconds(_timeoutExpiry);
            _timerInactivity.Tick += IdleDetected;
        }

        /// <summary>
        /// Runs before every input event is processed. Only mouse and keyboard events count. A
        /// mouse event with every button released and the same position as the last stored one is
        /// dropped as no movement. Any other counted input stores the pointer position, restarts
        /// the idle timer and calls NotifyActivity.
        /// </summary>
        private void ActivityDetected(object sender, PreProcessInputEventArgs e)
        {
            if (!_sessionLocked)
            {
                var input = e.StagingItem.Input;

                if (input is MouseEventArgs || input is KeyboardEventArgs)
                {
                    if (input is MouseEventArgs)
                    {
                        MouseEventArgs args = (MouseEventArgs)e.StagingItem.Input;

                        if (args.LeftButton == MouseButtonState.Released &&
                            args.RightButton == MouseButtonState.Released &&
                            args.MiddleButton == MouseButtonState.Released &&
                            args.XButton1 == MouseButtonState.Released &&
                            args.XButton2 == MouseButtonState.Released)
                        {
                            // GetPosition(this) is relative to this window, so an equal point
                            // means the pointer has not moved over it.
                            if (_lastMousePosition == args.GetPosition(this)) return;
                        }
                    }

                    // The position is stored for keyboard input too, so the next mouse event is
                    // compared against a current baseline.
                    _lastMousePosition = Mouse.GetPosition(this);
                    // Stopping and then starting the timer makes it wait the full interval again.
                    _timerInactivity.Stop();
                    _timerInactivity.Start();
                    NotifyActivity();
                }
            }
        }
        /// <summary>
        /// Fires each time _timeoutExpiry seconds pass without counted input; the timer keeps
        /// repeating until input restarts it.
        /// </summary>
        private void IdleDetected(object sender, EventArgs e)
        {
            _lastMousePosition = Mouse.GetPosition(this);
        }

        /// <summary>
        /// BeginInvoke queues the work on the application's dispatcher, so the service event
        /// handler returns at once instead of blocking inside ShowDialog. Setting Owner keeps the
        /// warning above this window.
        /// </summary>
        private void ShowWarningLockedWindow()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                 lockedWarningWindow = new UserManagement.Forms.UserLockedWindow();
                 lockedWarningWindow.Owner = this;
                 lockedWarningWindow.ShowDialog();
            }));
        }

        /// <summary>
        /// Queued on the same dispatcher as the show request, so it runs after a show that was
        /// queued earlier.
        /// </summary>
        private void HideWarningLockedWindow()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                 lockedWarningWindow.Close();
                 lockedWarningWindow.Hide();
                 lockedWarningWindow = null;
            }));
        }

        /// <summary>
        /// Any counted input stops a running lock countdown; _counterToLock keeps its value until
        /// the next locking event reloads it.
        /// </summary>
        private void NotifyActivity()
        {
            if(_timerTimeToLock != null)
                _timerTimeToLock.Stop();

            // Only notify the service every x seconds, to lower server load.
            DateTime now = DateTime.UtcNow;
            // Example with the interval at 10: input 4 seconds after the last report sends
            // nothing, while input 10.5 seconds after sends the session id with the current UTC
            // time and moves _lastActivity forward.
            TimeSpan span = now - _lastActivity;
            if (span.TotalSeconds > _activityNotificationInterval)
            {
                _userSessionMonitorService.NotifyActivity(WebServiceSettings.SessionGuid, now);
                _lastActivity = now;
            }
        }

        /// <summary>
        /// Clearing the flag lets input count again. The countdown is stopped so that a count
        /// already running cannot lock the session after the unlock.
        /// </summary>
        private void OnUnlockUser(object sender, UnlockUserEventArgs e)
        {
            if( _timerTimeToLock != null)
                _timerTimeToLock.Stop();

            _sessionLocked = false;

            Console.WriteLine("User session unlocked...");
            HideWarningLockedWindow();
        }

        /// <summary>
        /// The countdown is stopped because the service has already locked the session; the flag
        /// makes ActivityDetected ignore input until the unlocked event.
        /// </summary>
        private void OnLockUser(object sender, IdleUserEventArgs e)
        {
            if (_timerTimeToLock != null)
                _timerTimeToLock.Stop();

            _sessionLocked = true;

            ShowWarningLockedWindow();
            Console.WriteLine("User session locked...");
        }

        /// <summary>
        /// Starts the countdown only when the session is not locked and no countdown is running, so
        /// a second locking event during a count does not restart it.
        /// </summary>
        private void OnLockingUser(object sender, LockingUserEventArgs e)
        {
            if(_sessionLocked == false)
            {
                if (_timerTimeToLock == null || _timerTimeToLock.IsEnabled == false)
                {
                    Console.WriteLine("User session soon will be locked...");

                    // The number of seconds comes from the event arguments; zero locks on the
                    // first tick.
                    _counterToLock = e.TimeToLock;
                    _timerTimeToLock.Start();
                }
            }
        }

        /// <summary>
        /// Binds each grid to a filter collection. The users filter supplies users with their roles
        /// and features, and the roles filter supplies roles with their features and users. It then
        /// hooks best-fit column sizing, feature description display, the title update and Save
        /// button syncing. The last call sets the initial Save state.
        /// </summary>
        public void InitializeData()
        {
            gcUsers.DataSource = usersFilter.FilteredUsers;
            gcRoles.DataSource = rolesFilter.FilteredRoles;
            gcUserRoles.DataSource = usersFilter.FilteredUserRoles;
            gcUserFeatures.DataSource = usersFilter.FilteredUserFeatures;
            gcRoleFeatures.DataSource = rolesFilter.FilteredRoleFeatures;
            gcRoleUsers.DataSource = rolesFilter.FilteredRoleUsers;

            // gcUsers gets no Loaded hook; its view is best-fitted in MainWindow_ContentRendered
            // instead.
            gcRoles.Loaded += OnGridLoaded;
            gcUserRoles.Loaded += OnGridLoaded;
            gcUserFeatures.Loaded += OnGridLoaded;
            gcRoleFeatures.Loaded += OnGridLoaded;

            tvRoleFeaturesView.FocusedRowChanged += new FocusedRowChangedEventHandler(tvRoleFeaturesView_FocusedRowChanged);
            tvUserFeaturesView.FocusedRowChanged += new FocusedRowChangedEventHandler(tvUserFeaturesView_FocusedRowChanged);
            gcRoleUsers.Loaded += OnGridLoaded;

            ContentRendered += (s, a) => { MainWindow_ContentRendered(s, a); };

            // The controller raises this whenever its pending-changes state flips, keeping the
            // Save button in step.
            ObjectsController.SaveRequiredChanged += ObjectsController_SaveRequiredChanged;
            UpdateSaveButtonState();
        }

        /// <summary>
        /// Shows the description of the selected user feature only when exactly one row is
        /// selected; no selection or several rows clear the text box.
        /// </summary>
        private void tvUserFeaturesView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (tvUserFeaturesView != null)
            {
                if (IsSingleRowSelected(tvUserFeaturesView))
                    teUserFeatureDesc.Text = ((UserFeature)tvUserFeaturesView.DataControl.SelectedItem).FeatureDescription;
                else
                    teUserFeatureDesc.Text = null;
            }
        }

        /// <summary>
        /// Same rule as the user feature view, applied to role features.
        /// </summary>
        private void tvRoleFeaturesView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (tvRoleFeaturesView != null)
            {
                if (IsSingleRowSelected(tvRoleFeaturesView))
                    teRoleFeatureDesc.Text = ((RoleFeature)tvRoleFeaturesView.DataControl.SelectedItem).FeatureDescription;
                else
                    teRoleFeatureDesc.Text = null;
            }
        }

        /// <summary>
        /// Appends the park name and user initials from the startup arguments to the title after
        /// the content has rendered.
        /// </summary>
        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            Title = Title + ", " + StartupArgs.ParkName + " (" + StartupArgs.UserInit + ")";
            tvUsersView.BestFitColumns();
        }

        private void ObjectsController_SaveRequiredChanged(object sender, EventArgs e)
        {
            UpdateSaveButtonState();
        }

        /// <summary>
        /// Save is enabled exactly when the controller reports unsaved changes.
        /// </summary>
        private void UpdateSaveButtonState()
        {
            btnSave.IsEnabled = ObjectsController.SaveRequired;
        }

        /// <summary>
        /// Shared by several grids; it best-fits columns only when the sender is a GridControl
        /// whose view is a TableView, and ignores anything else.
        /// </summary>
        private void OnGridLoaded(object sender, RoutedEventArgs e)
        {
            GridControl grid = sender as GridControl;
            if (grid != null)
            {
                TableView tableView = grid.View as TableView;
                if (tableView != null)
                    tableView.BestFitColumns();
            }
        }

        /// <summary>
        /// A null view counts as not single-selected, and so do zero or several selected rows.
        /// </summary>
        private bool IsSingleRowSelected(TableView tableView)
        {
            if (tableView == null)
                return false;

            return tableView.SelectedRows.Count == 1;
        }

        /// <summary>
        /// Offers to save pending changes before the modal dialog opens. If the user declines, the
        /// changes stay pending in the controller.
        /// </summary>
        private void AddUserCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TrySave();

            AddUser addUser = new AddUser();
            addUser.Owner = this;
            addUser.ShowDialog();
        }

        /// <summary>
        /// The selected user is read from the first selected row before the save prompt can change
        /// anything.
        /// </summary>
        private void EditUserCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TORBEVIKUser selectedUser = (TORBEVIKUser)(tvUsersView.SelectedRows[0]);

            TrySave();

            EditUser editUser = new EditUser(selectedUser);
            editUser.Owner = this;
            editUser.ShowDialog();
        }

        /// <summary>
        /// Enables user commands only for exactly one selected user.
        /// </summary>
        private void SingleUserCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSingleRowSelected(tvUsersView);
        }

        /// <summary>
        /// The dialog gets a callback that it invokes with the entered password. The callback
        /// returns true only for an Ok result. A null result or WriteFailed shows an error with the
        /// result's message, or an empty string when null, and returns false. Any other result code
        /// returns false without a message.
        /// </summary>
        private void SetPasswordCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TORBEVIKUser user = tvUsersView.SelectedRows[0] as TORBEVIKUser;
            SetPassword setPassword = new SetPassword(user.UserName, pass =>
                {
                    SetPasswordResult result = ObjectsController.SetUserPassword(user, pass);
                    if (result != null && result.ResultCode == SetPasswordResult.SetPasswordResults.Ok)
                        return true;
                    else if (result == null || result.ResultCode == SetPasswordResult.SetPasswordResults.WriteFailed)
                    {
                        MessageHelper.ShowError(_localizations.GetLocalization("ChangingPasswordFailed_Message"), _localizations.GetLocalization("ChangingPasswordFailed_Caption"), result == null ? string.Empty : result.Message);
                        return false;
                    }
                    else
                        return false;
                });

            setPassword.Owner = this;
            setPassword.ShowDialog();
        }

        /// <summary>
        /// Offers the distinct organisations found across all users. For example, users in A, A and
        /// B give the choices A and B. When exactly one user exists, that user's organisation is
        /// preselected. On OK the choice is applied to every selected user.
        /// </summary>
        private void SetOrganisationCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Get all available organisations
            TORBEVIKUser[] users = ObjectsFactory.AllUsers.Cast<TORBEVIKUser>().ToArray();
            SetOrganisation setOrganisation = new SetOrganisation();
            setOrganisation.Owner = this;
            setOrganisation.SetDropDownSources(users.Select(user => user.UserOrganisation).Distinct().ToArray());

            if (users.Length == 1)
                setOrganisation.Organisation = users.Single().UserOrganisation;

            bool? dialogResult = setOrganisation.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true applies the change.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                ObjectsController.SetUserOrganisation(tvUsersView.SelectedRows.Cast<TORBEVIKUser>().ToArray(), setOrganisation.Organisation);
            }
        }

        /// <summary>
        /// Offers to save pending changes before opening the add dialog.
        /// </summary>
        private void OnRoleAddCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TrySave();

            AddRole addRole = new AddRole();
            addRole.Owner = this;
            addRole.ShowDialog();
        }

        /// <summary>
        /// At database version 3.24 or later it proceeds without asking; older databases need a Yes
        /// to the multi-part question. A parameter of -1 adds, and any other value removes, the
        /// relation between each selected user and the role with id 2.
        /// </summary>
        private void SetAccessLevelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool isUserChanged = (IsDBVersionOK("3.24")) ? true  
                : MessageBox.Show( 
                     _localizations.GetLocalization("DisableUser1_Question") + " " +
                     _localizations.GetLocalization("DisableUser2_Question")+ " " + 
                     _localizations.GetLocalization("DisableUser3_Question") + "\n\n" + 
                     _localizations.GetLocalization("DisableUser4_Question") + "\n\n" +
                     _localizations.GetLocalization("DisableUser5_Question"),
                    _localizations.GetLocalization("DisableUser_Caption"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes;

            if (isUserChanged)
            {
                // Convert.ToInt32 accepts a string or numeric parameter; "-1" gives true, while a
                // null parameter gives 0 and so false.
                bool enable = Convert.ToInt32(e.Parameter).Equals(-1);
                tvUsersView.SelectedRows.Cast<TORBEVIKUser>().ToList().ForEach(user =>
                {
                    // Single throws unless exactly one role has this id.
                    ObjectsController.ChangeUserRoleRelation(user, ObjectsFactory.AllRoles.Single(x => x.RoleId == 2), enable);
                });
            }
        }

        /// <summary>
        /// Compares dotted versions numerically, part by part. Example: "3.9" against "3.24"
        /// compares 9 with 24 and returns false, where plain string ordering would put "3.9" after
        /// "3.24". The Version constructor throws on a malformed string.
        /// </summary>
        private bool IsDBVersionOK(string databaseVersion)
        {
            Version actual = new Version(WebServiceSettings.DBVersion);
            Version expected = new Version(databaseVersion);
            return actual.CompareTo(expected) >= 0;
        }



        private void OnRoleEditCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TrySave();

            // Edits the grid's current selected item; a locked role is excluded by the CanExecute
            // handler.
            EditRole editRole = new EditRole((TORBEVIKRole)tvRolesView.DataControl.SelectedItem);
            editRole.Owner = this;
            editRole.ShowDialog();
        }

        /// <summary>
        /// Disabled for anyone who is not a role administrator; otherwise enabled only for a single
        /// selected role that is not locked. When the view is null, CanExecute keeps its default.
        /// </summary>
        private void OnRoleEditCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!AppState.IsRoleAdmin)
            {
                e.CanExecute = false;
                return;
            }

            if (tvRolesView != null)
                e.CanExecute = IsSingleRowSelected(tvRolesView) && !((TORBEVIKRole)tvRolesView.DataControl.SelectedItem).Locked;
        }

        /// <summary>
        /// A non-super administrator may remove the last unlocked selected role only if each of its
        /// features is granted by at least two roles they can administer, including the role itself
        /// when administrable. Example: a feature in this role and in one other administrable role
        /// counts 2 and passes; a feature only here counts 1 and is listed. After confirmation and
        /// a save offer, every unlocked selected role is passed for removal.
        /// </summary>
        private void OnRoleRemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!WebServiceSettings.AdminIsSuper)
            {
                // Last with a predicate throws when no selected role is unlocked.
                TORBEVIKRole role = tvRolesView.DataControl.SelectedItems.Cast<TORBEVIKRole>().Last(selected => (selected.Locked == false));
                // Keyed by feature name, with each count starting at zero.
                var features = new Dictionary<string, int>();
                foreach (var feature in role.TorbevikFeatures)
                    features.Add(feature.FeatName, 0);

                foreach (TORBEVIKRole userRole in ObjectsFactory.AllRoles)
                {
                    // Roles the administrator cannot administer do not count as granting a
                    // feature.
                    if (!WebServiceSettings.CanAdminRole(userRole.RoleId)) continue;
                    foreach (var feature in userRole.TorbevikFeatures)
                        if (features.ContainsKey(feature.FeatName))
                            features[feature.FeatName]++;
                }

                string wrongFeatures = "";
                foreach (var key in features.Keys)
                {
                    if (features[key] < 2)
                        wrongFeatures += "\n" + key;
                }

                if (wrongFeatures.Length > 0)
                {
                    MessageBox.Show(this, 
                        _localizations.GetLocalization("RemovingInfo_Message") + wrongFeatures,
                        _localizations.GetLocalization("RemovingInfo_Caption"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

            }
            MessageBoxResult removeRolesResult = MessageBox.Show(
                _localizations.GetLocalization("RemoveRole_Question"),
                _localizations.GetLocalization("RemoveRole_Caption"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
            if (removeRolesResult == MessageBoxResult.Yes)
            {
                TrySave();
                // The returned names are reported as roles that were not removed: one name and
                // several names get different messages.
                string[] failed = ObjectsController.RemoveRoles(tvRolesView.SelectedRows.Cast<TORBEVIKRole>().Where(role => (role.Locked == false)).ToArray());
                if (failed.Length == 1)
                    MessageHelper.ShowError(string.Format(_localizations.GetLocalization("RemovingOf_Message") + " " + failed[0] + " " + _localizations.GetLocalization("RoleFailed_Message")), _localizations.GetLocalization("RemoveError_Message"));
                else if (failed.Length > 1)
                    MessageHelper.ShowError(string.Format(_localizations.GetLocalization("Roles_Message") + " " + String.Join(", ", failed)) + " " + _localizations.GetLocalization("WereNotRemoved_Message"), _localizations.GetLocalization("RemoveError_Message"));
            }
        }

        /// <summary>
        /// Hides the remove button and disables the command unless the user is both a role
        /// administrator and a super administrator. Otherwise the command is enabled when at least
        /// one selected role is unlocked.
        /// </summary>
        private void OnRoleRemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!AppState.IsRoleAdmin || !WebServiceSettings.AdminIsSuper)
            {
                btnRemoveRole.Visibility = Visibility.Hidden;
                e.CanExecute = false;
                return;
            }
            btnRemoveRole.Visibility = Visibility.Visible;
            if (tvRolesView != null)
            {
                e.CanExecute = tvRolesView.SelectedRows.Cast<TORBEVIKRole>().Any(role => (role.Locked == false));
                if (e.CanExecute && !WebServiceSettings.AdminIsSuper)
                    e.CanExecute = IsSingleRowSelected(tvRolesView) && WebServiceSettings.CanAdminRole((tvRolesView.SelectedRows.Cast<TORBEVIKRole>().Last(role => (role.Locked == false)).RoleId));
            }
        }

        /// <summary>
        /// Pushes the editor's value to the row at once and then ends row editing, so the change
        /// reaches the bound object without waiting for the row to lose focus.
        /// </summary>
        private void OnTableViewCellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Row != null)
            {
                TableView view = sender as TableView;
                view.PostEditor();
                view.CancelRowEdit();
            }
        }

        /// <summary>
        /// The parameter is converted to an access level and applied only to the unlocked selected
        /// roles.
        /// </summary>
        private void OnRoleSetAccessLevelCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int accessLevel = Convert.ToInt32(e.Parameter);
            ObjectsController.SetRolesAccessLevel(tvRolesView.SelectedRows.Cast<TORBEVIKRole>().Where(role => (role.Locked == false)).ToArray(), accessLevel);
        }

        private void OnRoleAddCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = AppState.IsRoleAdmin;
        }

        /// <summary>
        /// Reloads only when TrySave returns false, that is when nothing was pending or the user
        /// declined to save; after a save no reload happens here.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (!TrySave())
                ObjectsController.Refresh();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            ObjectsController.SaveAll(true);
        }

        /// <summary>
        /// Each export handler builds a report header from localized titles, the current local time
        /// and the current user, and previews the matching table view.
        /// </summary>
        private void btnExport_ClickUsersView(object sender, RoutedEventArgs e)
        {
            ExportHelper.MakeTableViewPreview(tvUsersView, new ReportHeader(_localizations.GetLocalization("Users_Header"), "", "", DateTime.Now, WebServiceSettings.User, WebServiceSettings.ReportLogo1, WebServiceSettings.ReportLogo1,_localizations), true);
        }

        private void btnExport_ClickUserFeaturesView(object sender, RoutedEventArgs e)
        {
            ExportHelper.MakeTableViewPreview(tvUserFeaturesView, new ReportHeader(_localizations.GetLocalization("Users_Header"), _localizations.GetLocalization("RoleFeatures_Header"), "", DateTime.Now, WebServiceSettings.User, WebServiceSettings.ReportLogo1, WebServiceSettings.ReportLogo1, _localizations), true);
        }

        private void btnExport_ClickUserRolesView(object sender, RoutedEventArgs e)
        {
            ExportHelper.MakeTableViewPreview(tvUserRolesView, new ReportHeader(_localizations.GetLocalization("Users_Header"), _localizations.GetLocalization("Roles_Header"), "", DateTime.Now, WebServiceSettings.User, WebServiceSettings.ReportLogo1, WebServiceSettings.ReportLogo1, _localizations), true);
        }

        private void btnExport_ClickRolesView(object sender, RoutedEventArgs e)
        {
            ExportHelper.MakeTableViewPreview(tvRolesView, new ReportHeader(_localizations.GetLocalization("Roles_Header"), "", "", DateTime.Now, WebServiceSettings.User, WebServiceSettings.ReportLogo1, WebServiceSettings.ReportLogo1, _localizations), true);
        }

        private void btnExport_ClickRoleFeaturesView(object sender, RoutedEventArgs e)
        {
            ExportHelper.MakeTableViewPreview(tvRoleFeaturesView, new ReportHeader(_localizations.GetLocalization("Roles_Header"), _localizations.GetLocalization("RoleFeatures_Header"), "", DateTime.Now, WebServiceSettings.User, WebServiceSettings.ReportLogo1, WebServiceSettings.ReportLogo1, _localizations), true);
        }

        private void btnExport_ClickRoleUsersView(object sender, RoutedEventArgs e)
        {
            ExportHelper.MakeTableViewPreview(tvRoleUsersView, new ReportHeader(_localizations.GetLocalization("Roles_Header"), _localizations.GetLocalization("Users_Header"), "", DateTime.Now, WebServiceSettings.User, WebServiceSettings.ReportLogo1, WebServiceSettings.ReportLogo1, _localizations), true);
        }

        /// <summary>
        /// Returns true only when changes were pending and the user chose to save them. It returns
        /// false when nothing was pending or the user declined, and declined changes remain in the
        /// controller.
        /// </summary>
        private bool TrySave()
        {
            if (ObjectsController.SaveRequired)
            {
                MessageBoxResult result = MessageBox.Show(_localizations.GetLocalization("DiscardChanges_Message"), _localizations.GetLocalization("DiscardChanges_Caption"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (result == MessageBoxResult.Yes)
                {
                    ObjectsController.SaveAll(true);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// On closing with pending changes: Yes saves, No closes without saving, and Cancel keeps
        /// the window open.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (ObjectsController.SaveRequired)
            {
                MessageBoxResult result = MessageBox.Show(_localizations.GetLocalization("UnsavedChanges_Message"), _localizations.GetLocalization("UnsavedChanges_Caption"), MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.Yes);
                if (result == MessageBoxResult.Yes)
                    ObjectsController.SaveAll(false);
                else if (result == MessageBoxResult.Cancel)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Static, so the warning below appears at most once per process, however many windows are
        /// created.
        /// </summary>
        private static bool UserNotAdminWarningShown;
        private void tcMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 is the second tab; the warning shows the first time a non role administrator
            // selects it.
            if (tcMain.SelectedIndex == 1 && !UserNotAdminWarningShown && !AppState.IsRoleAdmin)
            {
                UserNotAdminWarningShown = true;
                MessageBox.Show(this, _localizations.GetLocalization("NotRoleAdm_Message"), _localizations.GetLocalization("NotRoleAdm_Caption"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Cancels editing a user-role cell when the administrator cannot administer that role. It
        /// also cancels, with a message, when the row's user name in lower case equals the
        /// configured administrator name. Any exception, such as a row of another type or a missing
        /// role, also cancels editing.
        /// </summary>
        private void tvUserRolesView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            try
            {
                UserRole userRole = (UserRole)e.Row;
                if (!WebServiceSettings.CanAdminRole(userRole.Role.RoleId))
                {
                    e.Cancel = true;
                    return;
                }

                if (userRole.User.UserName.ToLower() == WebServiceSettings.AdminUserName)
                {
                    MessageBox.Show(this, _localizations.GetLocalization("RemoveUserFromRole_Message"), _localizations.GetLocalization("RemoveUserFromRole_Caption"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    e.Cancel = true;
                    return;
                }
            }
            catch
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Cancels the edit when the feature is not administrable. A disabled feature may always be
        /// turned on, and a super administrator is not limited. Otherwise the counter starts at 1
        /// for this role and adds each other administrable role granting the feature. Example: no
        /// other role grants it, so the counter stays 1 and the edit is refused with a message.
        /// </summary>
        private void tvRoleFeaturesView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            try
            {
                RoleFeature roleFeature = (RoleFeature)e.Row;
                if (!WebServiceSettings.CanAdminFeature(roleFeature.FeatureId))
                {
                    e.Cancel = true;
                    return;
                }

                if (roleFeature.Enabled == false) return;
                if (WebServiceSettings.AdminIsSuper) return;

                int counter = 1;
                foreach (TORBEVIKRole userRole in ObjectsFactory.AllRoles)
                {
                    if (userRole.RoleId != roleFeature.Role.RoleId && WebServiceSettings.CanAdminRole(userRole.RoleId))
                        foreach (TORBEVIKFeature feature in userRole.TorbevikFeatures)
                            if (feature.FeatId == roleFeature.FeatureId) counter++;
                }

                if (counter < 2)
                {
                    e.Cancel = true;
					MessageBox.Show(this, _localizations.GetLocalization("RemoveFeatureDenied_Message"), _localizations.GetLocalization("RemoveFeatureDenied_Caption"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Pressing V with the left Alt key shows the client and server protocol versions; both
        /// keys are read from Keyboard state rather than from the event's key.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.V) && Keyboard.IsKeyDown(Key.LeftAlt))
            {
                string message = string.Format(_localizations.GetLocalization("Protocol_Message1") + "\r\n" +
                _localizations.GetLocalization("Protocol_Message2") + " {0}\r\n"+
                    _localizations.GetLocalization("Protocol_Message3") + " {1}", WebserviceInvoker.SOAPClientVersion, WebserviceInvoker.SOAPServerVersion);
                MessageHelper.ShowError(message, _localizations.GetLocalization("Protocol_Caption"));
            }
        }

        private void usersFilter_Loaded(object sender, RoutedEventArgs e)
        {

        }

    }
}
