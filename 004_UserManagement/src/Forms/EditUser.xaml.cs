/*
 * Edits an existing user through UserDetailsControl. The constructor fills that control from the
 * user, and its IsValid change notifications drive whether OK is enabled. On OK the control's
 * values go to ObjectsController.EditUser together with the original user object. The result code
 * decides whether to close or to report an error, and an invalid field is translated into its
 * on-screen label. After the first render the window leaves automatic sizing so it can be resized
 * within the limits taken from that render.
 */
namespace UserManagement.Forms {

    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using Business;

    using UserManagement.UserManagementServiceReference;

    using Priredor.TORBEVIK.Modules.Common.Helpers;


    /// <summary>
    /// Interaction logic for EditUser.xaml
    /// </summary>
    public partial class EditUser:Window {
        #region Data

        /// <summary>
        /// The original user, passed to EditUser as the record being changed.
        /// </summary>
        private TORBEVIKUser User;

        #endregion


        #region c'tor.

        public EditUser(TORBEVIKUser user) {
            this.InitializeComponent();
            this.User = user;
            this.udUserDetails.InitializeData(user);
            // Subscribed after InitializeData, so OK keeps its initial state until the control
            // next reports an IsValid change.
            this.udUserDetails.PropertyChanged += this.udUserDetails_PropertyChanged;

            this.Loaded += (s, a) => this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));

            this.ContentRendered += this.EditUser_ContentRendered;
        }

        #endregion c'tor.


        #region events.

        private void udUserDetails_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "IsValid") {
                this.btnOk.IsEnabled = this.udUserDetails.IsValid;
            }
        }

        private void EditUser_ContentRendered(object sender, EventArgs e) {
            // ContentRendered fires once the window has laid out at its content size. Switching to
            // Manual keeps that size instead of re-fitting to content. MaxWidth is the larger of
            // 350 and the measured width (300 gives 350, 420 gives 420). MinHeight is the measured
            // height minus 74, so 500 gives 426.
            this.SizeToContent = SizeToContent.Manual;
            this.MaxWidth = Math.Max(350, this.ActualWidth);
            this.MinHeight = this.ActualHeight - 74;
            // Raised only now, after the window size has been fixed, so the roles list limit does
            // not affect the initial size-to-content.
            this.udUserDetails.RolesListMaxHeight = 10000;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e) {
            if (this.udUserDetails.CheckAllControlsValid()) {
                var res = ObjectsController.EditUser(this.User, this.udUserDetails.Initials, this.udUserDetails.FirstName, this.udUserDetails.Surname, this.udUserDetails.Organisation,
                   this.udUserDetails.Email, this.udUserDetails.HasAccess, this.udUserDetails.Roles);

                // A null result is reported the same way as UpdateFailed, and the dialog stays
                // open.
                if (res == null) {
                    MessageHelper.ShowError("Update user failed", "Error");
                    return;
                }

                switch (res.ResultCode) {
                    case UpdateUserResult.UpdateUserResults.UpdateOk:
                        this.Close();
                        break;

                    case UpdateUserResult.UpdateUserResults.UpdateFailed:
                        MessageHelper.ShowError("Update user failed", "Error");
                        break;

                    case UpdateUserResult.UpdateUserResults.InvalidField:
                        string strInvalidField = string.Empty;
                        switch (res.InvalidField) {
                            // Both access-level fields are shown as "User level".
                            case TORBEVIKUser.UserFields.OverrideAccessLevel:
                            case TORBEVIKUser.UserFields.AccessLevelId:
                                strInvalidField = "User level";
                                break;

                            case TORBEVIKUser.UserFields.Email:
                                strInvalidField = "E-mail";
                                break;

                            case TORBEVIKUser.UserFields.FirstName:
                                strInvalidField = "First name";
                                break;

                            case TORBEVIKUser.UserFields.Organisation:
                                strInvalidField = "Organisation";
                                break;

                            case TORBEVIKUser.UserFields.SurName:
                                strInvalidField = "Surname";
                                break;

                            // The UserName field is labelled "Initials" here, matching the value
                            // passed from udUserDetails.Initials.
                            case TORBEVIKUser.UserFields.UserName:
                                strInvalidField = "Initials";
                                break;

                            // Any field without a label throws rather than showing a message.
                            default:
                                throw new NotImplementedException("Not implemented choice \"" + res.InvalidField.ToString() + "\"");
                        }
                        MessageHelper.ShowError(string.Format("Invalid value of \"{0}\" field.", strInvalidField), "Update failed");
                        break;

                    default:
                        throw new NotImplementedException();
                }
            }
        }

        #endregion events.

    }

}
