/*
 * Holds a person's account details in five text editors, exposes each as a string property, and
 * keeps a bindable IsValid flag. InitializeData copies a TORBEVIKUser into the editors, hooks the
 * e-mail editor's key events, then validates. setOkButtonState reruns CheckAllControlsValid and
 * stores the answer in IsValid, which raises PropertyChanged so bound controls can update.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Controls.Primitives;
using UserManagement.UserManagementServiceReference;
using UserManagement.Localization;

namespace UserManagement.Controls
{
    public partial class UserInformationControl : UserControl, INotifyPropertyChanged
    {
        #region NotifyChanging
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when something has subscribed; the name passed must match
        /// the property's name for bindings to refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Localizations
        ILocalizations _localizations;
        bool _IsValid;
        #endregion
        public UserInformationControl()
        {
            InitializeComponent();
            _localizations = new Localizations();

        }

        /// <summary>
        /// Only the e-mail editor gets handlers, so edits to the initials do not refresh IsValid
        /// until setOkButtonState runs again.
        /// </summary>
        public void InitializeData(TORBEVIKUser user)
        {
            teInitials.Text = user.UserName;
            teFirstName.Text = user.UserFirstName;
            teSurname.Text = user.UserSurName;
            teOrganisation.Text = user.UserOrganisation;
            teEmail.Text = user.UserEmail;
            teEmail.PreviewKeyUp += (sender, e) => { setOkButtonState();  };
            teEmail.PreviewTextInput += (sender, e) => { setOkButtonState(); };
            // Sets IsValid for the loaded values, so a user with initials and an empty or
            // well-formed e-mail starts out valid.
            setOkButtonState();
        }

        public void setOkButtonState()
        {
            this.IsValid = CheckAllControlsValid();
        }

        public bool IsValid
        {
            get { return _IsValid; }
            // Raises the event on every assignment, even when the value is unchanged.
            set 
            { 
                _IsValid = value;
                OnPropertyChanged("IsValid");
            }
        }

        public bool CheckAllControlsValid()
        {
            if (String.IsNullOrEmpty(teInitials.Text))
                return false;
            if ((!String.IsNullOrEmpty(teEmail.Text)) && !Regex.IsMatch(teEmail.Text, @"^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,30}$"))
                return false;

            return true;
        }

        /// <summary>
        /// These setters write the editor text directly and do not rerun validation.
        /// </summary>
        public string Initials
        {
            get { return teInitials.Text; }
            set { teInitials.Text = value; }
        }
        public string FirstName
        {
            get { return teFirstName.Text; }
            set { teFirstName.Text = value; }
        }
        public string Surname
        {
            get { return teSurname.Text; }
            set { teSurname.Text = value; }
        }
        public string Organisation
        {
            get { return teOrganisation.Text; }
            set { teOrganisation.Text = value; }
        }
        public string Email
        {
            get { return teEmail.Text; }
            set { teEmail.Text = value; }
        }
    }
}
