namespace UserManagement.UserManagementServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TORBEVIKRole", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
        "rface")]
    public partial class TORBEVIKRole : object, System.ICloneable, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsUserRoleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LockedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RoleAccessLevelIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RoleDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RoleIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RoleNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private UserManagement.UserManagementServiceReference.TORBEVIKFeature[] TorbevikFeaturesField;
        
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
        public bool IsUserRole {
            get {
                return this.IsUserRoleField;
            }
            set {
                if ((this.IsUserRoleField.Equals(value) != true)) {
                    this.IsUserRoleField = value;
                    this.RaisePropertyChanged("IsUserRole");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Locked {
            get {
                return this.LockedField;
            }
            set {
                if ((this.LockedField.Equals(value) != true)) {
                    this.LockedField = value;
                    this.RaisePropertyChanged("Locked");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RoleAccessLevelId {
            get {
                return this.RoleAccessLevelIdField;
            }
            set {
                if ((this.RoleAccessLevelIdField.Equals(value) != true)) {
                    this.RoleAccessLevelIdField = value;
                    this.RaisePropertyChanged("RoleAccessLevelId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RoleDescription {
            get {
                return this.RoleDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.RoleDescriptionField, value) != true)) {
                    this.RoleDescriptionField = value;
                    this.RaisePropertyChanged("RoleDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RoleId {
            get {
                return this.RoleIdField;
            }
            set {
                if ((this.RoleIdField.Equals(value) != true)) {
                    this.RoleIdField = value;
                    this.RaisePropertyChanged("RoleId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RoleName {
            get {
                return this.RoleNameField;
            }
            set {
                if ((object.ReferenceEquals(this.RoleNameField, value) != true)) {
                    this.RoleNameField = value;
                    this.RaisePropertyChanged("RoleName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UserManagement.UserManagementServiceReference.TORBEVIKFeature[] TorbevikFeatures {
            get {
                return this.TorbevikFeaturesField;
            }
            set {
                if ((object.ReferenceEquals(this.TorbevikFeaturesField, value) != true)) {
                    this.TorbevikFeaturesField = value;
                    this.RaisePropertyChanged("TorbevikFeatures");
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
        
        public object Clone() {
            TORBEVIKRole clone = (TORBEVIKRole)this.MemberwiseClone();
            clone.PropertyChanged = null;
            return clone;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Runtime.Serialization.DataContractAttribute(Name="TORBEVIKRole.RoleFields", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
            "rface")]
        public enum RoleFields : int {
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            RoleName = 0,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            RoleDescription = 1,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            RoleAccessLevelId = 2,
        }
    }
}
