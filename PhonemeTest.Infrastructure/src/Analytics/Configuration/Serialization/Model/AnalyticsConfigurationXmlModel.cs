namespace Norlebex.PhonemeTest.Infrastructure.Analytics.Configuration.Serialization.Model {
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("AnalyticsConfiguration", Namespace="", IsNullable=true)]
    public partial class AnalyticsConfigurationXmlModel {
        
        private AnalyticsConfigurationGlobalConfiguration globalConfigurationField;
        
        private GoogleTrackerConfigurationXmlModel[] googleTrackerConfigurationsField;
        
        private int schemaVersionField;
        
        private bool schemaVersionFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AnalyticsConfigurationGlobalConfiguration GlobalConfiguration {
            get {
                return this.globalConfigurationField;
            }
            set {
                this.globalConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("GoogleTrackerConfiguration", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public GoogleTrackerConfigurationXmlModel[] GoogleTrackerConfigurations {
            get {
                return this.googleTrackerConfigurationsField;
            }
            set {
                this.googleTrackerConfigurationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool schemaVersionSpecified {
            get {
                return this.schemaVersionFieldSpecified;
            }
            set {
                this.schemaVersionFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class AnalyticsConfigurationGlobalConfiguration {
        
        private bool isAnalyticsEnabledField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsAnalyticsEnabled {
            get {
                return this.isAnalyticsEnabledField;
            }
            set {
                this.isAnalyticsEnabledField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class GoogleTrackerConfigurationXmlModel {
        
        private string typeField;
        
        private string sessionLifetimeField;
        
        private string trackingIdField;
        
        private bool useSslField;
        
        private bool anonymizeIpField;
        
        private int uploadIntervalMsField;
        
        private bool isEnabledField;
        
        private string descriptionField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SessionLifetime {
            get {
                return this.sessionLifetimeField;
            }
            set {
                this.sessionLifetimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TrackingId {
            get {
                return this.trackingIdField;
            }
            set {
                this.trackingIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool UseSsl {
            get {
                return this.useSslField;
            }
            set {
                this.useSslField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AnonymizeIp {
            get {
                return this.anonymizeIpField;
            }
            set {
                this.anonymizeIpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int UploadIntervalMs {
            get {
                return this.uploadIntervalMsField;
            }
            set {
                this.uploadIntervalMsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsEnabled {
            get {
                return this.isEnabledField;
            }
            set {
                this.isEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
