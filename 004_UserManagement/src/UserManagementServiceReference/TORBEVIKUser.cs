namespace UserManagement.UserManagementServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TORBEVIKUser", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
        "rface")]
    public partial class TORBEVIKUser : object, System.ICloneable, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPriredorUserField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> LastLoginDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private UserManagement.UserManagementServiceReference.TORBEVIKRole[] TorbevikRolesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UserAccessLevelIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserEmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserFirstNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UserIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserOrganisationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UserOverrideAccessLevelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserSurNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                if ((this.EnabledField.Equals(value) != true)) {
                    this.EnabledField = value;
                    this.RaisePropertyChanged("Enabled");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPriredorUser {
            get {
                return this.IsPriredorUserField;
            }
            set {
                if ((this.IsPriredorUserField.Equals(value) != true)) {
                    this.IsPriredorUserField = value;
                    this.RaisePropertyChanged("IsPriredorUser");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastLoginDate {
            get {
                return this.LastLoginDateField;
            }
            set {
                if ((this.LastLoginDateField.Equals(value) != true)) {
                    this.LastLoginDateField = value;
                    this.RaisePropertyChanged("LastLoginDate");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UserManagement.UserManagementServiceReference.TORBEVIKRole[] TorbevikRoles {
            get {
                return this.TorbevikRolesField;
            }
            set {
                if ((object.ReferenceEquals(this.TorbevikRolesField, value) != true)) {
                    this.TorbevikRolesField = value;
                    this.RaisePropertyChanged("TorbevikRoles");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UserAccessLevelId {
            get {
                return this.UserAccessLevelIdField;
            }
            set {
                if ((this.UserAccessLevelIdField.Equals(value) != true)) {
                    this.UserAccessLevelIdField = value;
                    this.RaisePropertyChanged("UserAccessLevelId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserEmail {
            get {
                return this.UserEmailField;
            }
            set {
                if ((object.ReferenceEquals(this.UserEmailField, value) != true)) {
                    this.UserEmailField = value;
                    this.RaisePropertyChanged("UserEmail");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserFirstName {
            get {
                return this.UserFirstNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserFirstNameField, value) != true)) {
                    this.UserFirstNameField = value;
                    this.RaisePropertyChanged("UserFirstName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UserId {
            get {
                return this.UserIdField;
            }
            set {
                if ((this.UserIdField.Equals(value) != true)) {
                    this.UserIdField = value;
                    this.RaisePropertyChanged("UserId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserOrganisation {
            get {
                return this.UserOrganisationField;
            }
            set {
                if ((object.ReferenceEquals(this.UserOrganisationField, value) != true)) {
                    this.UserOrganisationField = value;
                    this.RaisePropertyChanged("UserOrganisation");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UserOverrideAccessLevel {
            get {
                return this.UserOverrideAccessLevelField;
            }
            set {
                if ((this.UserOverrideAccessLevelField.Equals(value) != true)) {
                    this.UserOverrideAccessLevelField = value;
                    this.RaisePropertyChanged("UserOverrideAccessLevel");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserSurName {
            get {
                return this.UserSurNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserSurNameField, value) != true)) {
                    this.UserSurNameField = value;
                    this.RaisePropertyChanged("UserSurName");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        public string FullName {
            get {
                return this.UserFirstName + " " + this.UserSurName;
            }
        }
        
        public object Clone() {
            TORBEVIKUser clone = (TORBEVIKUser)this.MemberwiseClone();
            clone.PropertyChanged = null;
            return clone;
        }
        
        public int GetRolesMaxAccessLevel() {
            return System.Linq.Enumerable.Max(this.TorbevikRoles, role => role.RoleAccessLevelId);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Runtime.Serialization.DataContractAttribute(Name="TORBEVIKUser.UserFields", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
            "rface")]
        public enum UserFields : int {
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            UserName = 0,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            FirstName = 1,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            SurName = 2,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            Organisation = 3,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            Email = 4,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            AccessLevelId = 5,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            OverrideAccessLevel = 6,
        }
    }
}
