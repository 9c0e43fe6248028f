namespace UserManagement.UserManagementServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerDisplayAttribute("FeatureModule=\"{FeatModule}\", FeatureName=\"{FeatName}\"")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TORBEVIKFeature", Namespace="http://schemas.datacontract.org/2004/07/UserManagementContract.WCFInte" +
        "rface")]
    public class TORBEVIKFeature : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool FeatCompactSupportField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FeatDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int FeatIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FeatModuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FeatNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int FeatParentIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int FeatPriorityField;
        
        public const string FeatModulePropName = "FeatModule";

        public const string FeatNamePropName = "FeatName";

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
        public bool FeatCompactSupport {
            get {
                return this.FeatCompactSupportField;
            }
            set {
                if ((this.FeatCompactSupportField.Equals(value) != true)) {
                    this.FeatCompactSupportField = value;
                    this.RaisePropertyChanged("FeatCompactSupport");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FeatDescription {
            get {
                return this.FeatDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.FeatDescriptionField, value) != true)) {
                    this.FeatDescriptionField = value;
                    this.RaisePropertyChanged("FeatDescription");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FeatId {
            get {
                return this.FeatIdField;
            }
            set {
                if ((this.FeatIdField.Equals(value) != true)) {
                    this.FeatIdField = value;
                    this.RaisePropertyChanged("FeatId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FeatModule {
            get {
                return this.FeatModuleField;
            }
            set {
                if ((object.ReferenceEquals(this.FeatModuleField, value) != true)) {
                    this.FeatModuleField = value;
                    this.RaisePropertyChanged("FeatModule");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FeatName {
            get {
                return this.FeatNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FeatNameField, value) != true)) {
                    this.FeatNameField = value;
                    this.RaisePropertyChanged("FeatName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FeatParentId {
            get {
                return this.FeatParentIdField;
            }
            set {
                if ((this.FeatParentIdField.Equals(value) != true)) {
                    this.FeatParentIdField = value;
                    this.RaisePropertyChanged("FeatParentId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FeatPriority {
            get {
                return this.FeatPriorityField;
            }
            set {
                if ((this.FeatPriorityField.Equals(value) != true)) {
                    this.FeatPriorityField = value;
                    this.RaisePropertyChanged("FeatPriority");
                }
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
