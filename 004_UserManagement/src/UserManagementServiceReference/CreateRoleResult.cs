namespace UserManagement.UserManagementServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CreateRoleResult", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
        "rface")]
    public partial class CreateRoleResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private UserManagement.UserManagementServiceReference.TORBEVIKRole CreatedRoleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private UserManagement.UserManagementServiceReference.TORBEVIKRole.RoleFields InvalidFieldField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private UserManagement.UserManagementServiceReference.CreateRoleResult.CreateRoleResults ResultCodeField;
        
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
        public UserManagement.UserManagementServiceReference.TORBEVIKRole CreatedRole {
            get {
                return this.CreatedRoleField;
            }
            set {
                if ((object.ReferenceEquals(this.CreatedRoleField, value) != true)) {
                    this.CreatedRoleField = value;
                    this.RaisePropertyChanged("CreatedRole");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UserManagement.UserManagementServiceReference.TORBEVIKRole.RoleFields InvalidField {
            get {
                return this.InvalidFieldField;
            }
            set {
                if ((this.InvalidFieldField.Equals(value) != true)) {
                    this.InvalidFieldField = value;
                    this.RaisePropertyChanged("InvalidField");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UserManagement.UserManagementServiceReference.CreateRoleResult.CreateRoleResults ResultCode {
            get {
                return this.ResultCodeField;
            }
            set {
                if ((this.ResultCodeField.Equals(value) != true)) {
                    this.ResultCodeField = value;
                    this.RaisePropertyChanged("ResultCode");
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
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Runtime.Serialization.DataContractAttribute(Name="CreateRoleResult.CreateRoleResults", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
            "rface")]
        public enum CreateRoleResults : int {
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            CreatedOk = 0,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            CreateFailed = 1,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            InvalidField = 2,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            RoleExists = 3,
        }
    }
}
