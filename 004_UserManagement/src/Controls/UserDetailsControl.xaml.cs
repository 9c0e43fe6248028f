/*
 * Fills the form from a TORBEVIKUser, exposes its fields as properties backed directly by the editors,
 * and recomputes IsValid as initials and e-mail are typed. InitializeData must run before Roles or
 * the mouse handler are used, because both read the userRoles list it builds. Every visible role
 * is wrapped in a SelectedRole whose Selected flag is the working copy of the user's role set. A
 * mouse click on a grid row toggles that flag only for roles the current administrator may grant,
 * and the Roles getter reads back the selected ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using UserManagement.Classes;
using UserManagement.UserManagementServiceReference;
using UserManagement.Business;

namespace UserManagement.Controls
{
    /// <summary>
    /// Interaction logic for UserDetailsControl.xaml
    /// </summary>
    public partial class UserDetailsControl : INotifyPropertyChanged
    {
        /// <summary>
        /// One entry per visible role, in the same order as ObjectsFactory.VisibleRoles; it stays
        /// null until InitializeData runs.
        /// </summary>
        List<SelectedRole> userRoles;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public UserDetailsControl()
        {
            InitializeComponent();

            tvRolesTableView.LayoutUpdated += tvRolesTableView_LayoutUpdated;
        }

        /// <summary>
        /// The handler removes itself first, so MaxWidth is set once, after the first layout pass,
        /// and later layout passes skip this work.
        /// </summary>
        void tvRolesTableView_LayoutUpdated(object sender, System.EventArgs e)
        {
            tvRolesTableView.LayoutUpdated -= tvRolesTableView_LayoutUpdated;
            gcRoles.MaxWidth = 1000;
        }

        public void InitializeData(TORBEVIKUser user)
        {
            // With no user given, a blank user is built whose only role is the single visible role
            // with IsUserRole set; Single throws unless exactly one such role is visible.
            var roles = ObjectsFactory.VisibleRoles;

            //user admin was clicked but no user was selected. Create a new one for editing
            if (user == null)
            {
                user = new TORBEVIKUser();
                user.UserOverrideAccessLevel = false;
                user.TorbevikRoles = new[] { roles.Single(x => x.IsUserRole) };
            }

            teInitials.Text = user.UserName;
            teFirstName.Text = user.UserFirstName;
            teSurname.Text = user.UserSurName;
            teOrganisation.Text = user.UserOrganisation;
            teEmail.Text = user.UserEmail;
            ceUserLevel.IsChecked = user.Enabled;

            // create a list of roles, and include the current user access level in the view
            userRoles = roles.Select(role => new SelectedRole(role, user.TorbevikRoles.Any(x => x.RoleId == role.RoleId))).ToList();
            // Roles are matched by RoleId here, so the user's roles need not be the same objects
            // as the visible ones.
            gcRoles.DataSource = userRoles;

            // Each call to InitializeData attaches these handlers again, so the caller decides how
            // many times validation runs per keystroke.
            teInitials.PreviewKeyUp += (a, b) =>  setOkButtonState();
            teInitials.PreviewTextInput += (a, b) => setOkButtonState();

            teEmail.PreviewKeyUp += (a, b) => setOkButtonState();
            teEmail.PreviewTextInput += (a, b) => setOkButtonState();


            // Sets IsValid for the loaded data before any typing, so a blank new user starts out
            // invalid.
            setOkButtonState();         
        }

        public void setOkButtonState()
        {
            IsValid = CheckAllControlsValid();
        }


        bool _IsValid;

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return _IsValid;
            }
            set
            {
                _IsValid = value;
                OnPropertyChanged("IsValid");
            }
        }

        public double RolesListMaxHeight
        {
            get { return rdGridRowDefinition.MaxHeight; }
            set { rdGridRowDefinition.MaxHeight = value; }
        }

        /// <summary>
        /// Returns only the selected roles, in visible-role order.
        /// </summary>
        public TORBEVIKRole[] Roles
        {
            get
            {
                return userRoles.Where(ur => ur.Selected)
                                .Select(x => x.Role)
                                .ToArray();
            }
            // Matches by TORBEVIKRole equality rather than by RoleId, and it also sets roles the
            // administrator could not toggle by clicking.
            set
            {
                userRoles.ForEach(ur => ur.Selected = value.Contains(ur.Role));
            }
        }

        public string Initials
        {
            get
            {
                return teInitials.Text;
            }
            set
            {
                teInitials.Text = value;
                OnPropertyChanged("Initials");
            }
        }

        public string FirstName
        {
            get
            {
                return teFirstName.Text;
            }
            set
            {
                teFirstName.Text = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string Surname
        {
            get
            {
                return teSurname.Text;
            }
            set
            {
                teSurname.Text = value;
                OnPropertyChanged("Surname");
            }
        }

        public string Organisation
        {
            get
            {
                return teOrganisation.Text;
            }
            set
            {
                teOrganisation.Text = value;
                OnPropertyChanged("Organisation");
            }
        }

        public string Email
        {
            get
            {
                return teEmail.Text;
            }
            set
            {
                teEmail.Text = value;
                OnPropertyChanged("Email");
            }
        }

        public bool HasAccess
        {
            get
            {
                // An unset (null) check state counts as no access.
                return ceUserLevel.IsChecked.GetValueOrDefault(false);
            }
            set
            {
                ceUserLevel.IsChecked = value;
                OnPropertyChanged("HasAccess");
            }
        }

        private void tvRolesTableView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A negative handle means the click did not land on a data row, for example on the
            // header.
            var row = tvRolesTableView.GetRowHandleByMouseEventArgs(e);
            if (row >= 0)
            {
                // The row handle is used as the index into userRoles, so this relies on the grid
                // showing rows in list order.
                var dataRow = userRoles[row];
                if (dataRow.IsEnabled)
                    dataRow.Selected = !dataRow.Selected;
            }
        }

        /// <summary>
        /// Empty initials fail at once, and an empty e-mail passes. A non-empty e-mail must match
        /// the pattern in full.
        /// </summary>
        public bool CheckAllControlsValid()
        {
            if (String.IsNullOrEmpty(teInitials.Text))
            {
                return false;
            }
            else if (!string.IsNullOrEmpty(teEmail.Text))
            {
                // The pattern needs a local part of letters, digits or ._%+-, then '@', then a
                // domain of letters, digits, dots or hyphens, then a final dot and 2 to 30
                // letters. A name without that final dot and suffix fails.
                if (!((Regex.IsMatch(teEmail.Text, "^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]{2,30}$"))))
                {
                    return false;
                }
            }
            else
            {
                return true;
            }

            return true;
        }

        /// <summary>
        /// A grid row model. The grid reads RoleName and Selected by these names through the column
        /// FieldName values.
        /// </summary>
        private class SelectedRole : INotifyPropertyChanged
        {
            private bool selected;

            public SelectedRole(TORBEVIKRole role, bool selected = false)
            {
                Role = role;
                Selected = selected;
            }

            public string RoleName
            {
                get
                {
                    return Role.RoleName;
                }
            }

            public bool Selected
            {
                get
                {
                    return selected;
                }
                set
                {
                    // Raises the change only on an actual change, so the grid redraws the check
                    // column once per toggle.
                    if (selected != value)
                    {
                        selected = value;
                        // PropertyChanged doesn't seem to have any value, but it's easier than creating another event
                        if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
                    }
                }
            }

            public TORBEVIKRole Role { get; private set; }

            public bool IsEnabled
            {
                get
                {
                    // The user role can never be toggled by a click, and neither can roles outside
                    // what WebServiceSettings allows this administrator to grant.
                    return WebServiceSettings.CanAdminRole(Role.RoleId) && !Role.IsUserRole;
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }
    }
}
