/*
 * A modal dialog that collects a new password, and in change mode the old one too, and passes them
 * to a delegate the caller supplies. It closes with DialogResult true only when that delegate
 * returns true. The constructor used picks the mode: the ChangePasswordDel overload shows the
 * old-password row, and the SetPasswordDel overload collapses it, so exactly one delegate field is
 * ever set. All three password boxes share one PasswordChanged handler that decides whether OK is
 * enabled. OK then runs Validate before calling the delegate.
 */
namespace UserManagement.Forms {

   

    using System.Windows;
    using System.Windows.Input;

    using Priredor.TORBEVIK.Modules.Common.Helpers;

    using UserManagement.Localization;


    /// <summary>
    /// Interaction logic for SetPassword.xaml
    /// </summary>
    public partial class SetPassword {


        #region Data

        private readonly ILocalizations _localizations = new Localizations();

        public delegate bool ChangePasswordDel(string oldPassword, string newPassword);

        public delegate bool SetPasswordDel(string newPassword);

        private ChangePasswordDel ChangePasswordDelegate;

        private SetPasswordDel SetPasswordDelegate;

        #endregion


        #region c'tor.

        /// <summary>
        /// Shared by both public constructors, which call it before storing their delegate.
        /// </summary>
        private SetPassword(string userName, bool showOldPassword) {            
            InitializeComponent();
            // The title is the localized text followed by the user name in single quotes.
            Title = string.Format(_localizations.GetLocalization("ChangePasswordFor_Text") + " '{0}'", userName);

            if (!showOldPassword) {
                // Collapsing the box also matters to the enable check in
                // pbOldPassword_PasswordChanged, which treats a collapsed old box as already
                // filled in.
                lblOldPassword.Visibility = pbOldPassword.Visibility = Visibility.Collapsed;
            }
        }

        public SetPassword(string userName, ChangePasswordDel changePasswordDelegate) : this(userName, showOldPassword: true) {
            if (changePasswordDelegate == null) {
                throw new System.ArgumentNullException();
            }

            ChangePasswordDelegate = changePasswordDelegate;
        }

        public SetPassword(string userName, SetPasswordDel setPasswordDelegate) : this(userName, showOldPassword: false) {
            if (setPasswordDelegate == null) {
                throw new System.ArgumentNullException();
            }

            SetPasswordDelegate = setPasswordDelegate;
        }


        #endregion c'tor.


        #region private methods.

        private bool Validate() {
            // On any rejection, the new and confirm boxes are cleared and focus goes back to the
            // new box, while the old password is kept.
            if (pbNewPassword.Password != pbConfirmPassword.Password) {
                MessageHelper.ShowError(_localizations.GetLocalization("PasswordsDoNotMatch_Message"), _localizations.GetLocalization("PasswordsDoNotMatch_Caption"));

                pbNewPassword.Password = string.Empty;
                pbConfirmPassword.Password = string.Empty;
                pbNewPassword.Focus();

                return false;
            }

            // In set mode the hidden old box stays empty and OK needs a non-empty new password, so
            // this check can only fail in change mode.
            if (pbOldPassword.Password == pbNewPassword.Password) {
                MessageHelper.ShowError(_localizations.GetLocalization("PasswordIdentical_Message"), _localizations.GetLocalization("PasswordIdentical_Caption"));

                pbNewPassword.Password = string.Empty;
                pbConfirmPassword.Password = string.Empty;
                pbNewPassword.Focus();

                return false;
            }

            return true;
        }

        #endregion private methods.


        #region events.

        private void btnOk_Click(object sender, RoutedEventArgs e) {
            if (Validate()) {
                // Only one delegate is non-null, and the short-circuit means the other is never
                // called. If the delegate returns false the dialog stays open and the typed
                // passwords are cleared for another try.
                if ((ChangePasswordDelegate != null && ChangePasswordDelegate(pbOldPassword.Password, pbNewPassword.Password))
                    || (SetPasswordDelegate != null && SetPasswordDelegate(pbNewPassword.Password))) {
                    DialogResult = true;
                    Close();
                }
                else {
                    pbConfirmPassword.Password = string.Empty;
                    pbNewPassword.Password = string.Empty;
                    pbNewPassword.Focus();
                }
            }
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            // Moves focus forward from the window into its first focusable control.
            MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Also wired to the old box's Loaded event, so OK starts disabled until every visible box
        /// has text. In set mode, for example, new "a" with an empty confirm box gives false.
        /// </summary>
        private void pbOldPassword_PasswordChanged(object sender, System.Windows.RoutedEventArgs e) {
            btnOk.IsEnabled = (pbConfirmPassword.Password.Length > 0) && (pbNewPassword.Password.Length > 0)
                              && ((pbOldPassword.Password.Length > 0) || (pbOldPassword.Visibility == Visibility.Collapsed));
        }

        #endregion events.

    }

}
