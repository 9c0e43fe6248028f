namespace UserManagement.UserManagementServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="UpdateUserResult", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
        "rface")]
    public partial class UpdateUserResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private UserManagement.UserManagementServiceReference.TORBEVIKUser.UserFields InvalidFieldField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private UserManagement.UserManagementServiceReference.UpdateUserResult.UpdateUserResults ResultCodeField;
        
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
        public UserManagement.UserManagementServiceReference.TORBEVIKUser.UserFields InvalidField {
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
        public UserManagement.UserManagementServiceReference.UpdateUserResult.UpdateUserResults ResultCode {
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
        [System.Runtime.Serialization.DataContractAttribute(Name="UpdateUserResult.UpdateUserResults", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
            "rface")]
        public enum UpdateUserResults : int {
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            UpdateOk = 0,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            UpdateFailed = 1,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            InvalidField = 2,
        }
    }
}
