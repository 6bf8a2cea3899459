namespace Telvimex.AccuChekConnect.Core.Web.Model {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/devicesettings")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/devicesettings", IsNullable=false)]
    public partial class DeviceSettings {
        
        private DeviceWithSettings[] deviceField;
        
        [System.Xml.Serialization.XmlElementAttribute("Device")]
        public DeviceWithSettings[] Device {
            get {
                return this.deviceField;
            }
            set {
                this.deviceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/devicesettings")]
    public partial class DeviceWithSettings {
        
        private string serialNumberField;
        
        private et_DeviceModel deviceModelField;
        
        private System.DateTime parameterDateField;
        
        private bool parameterDateFieldSpecified;
        
        private DeviceSettingParameter[] deviceParametersField;
        
        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        public et_DeviceModel DeviceModel {
            get {
                return this.deviceModelField;
            }
            set {
                this.deviceModelField = value;
            }
        }
        
        public System.DateTime ParameterDate {
            get {
                return this.parameterDateField;
            }
            set {
                this.parameterDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ParameterDateSpecified {
            get {
                return this.parameterDateFieldSpecified;
            }
            set {
                this.parameterDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("DeviceParameter", IsNullable=false)]
        public DeviceSettingParameter[] DeviceParameters {
            get {
                return this.deviceParametersField;
            }
            set {
                this.deviceParametersField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/devicesettings")]
    public partial class DeviceSettingParameter {
        
        private string deviceParameterTypeField;
        
        private decimal numericValueField;
        
        private bool numericValueFieldSpecified;
        
        private string parameterValueField;
        
        private t_DataProfile presetProfileField;
        
        public string DeviceParameterType {
            get {
                return this.deviceParameterTypeField;
            }
            set {
                this.deviceParameterTypeField = value;
            }
        }
        
        public decimal NumericValue {
            get {
                return this.numericValueField;
            }
            set {
                this.numericValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumericValueSpecified {
            get {
                return this.numericValueFieldSpecified;
            }
            set {
                this.numericValueFieldSpecified = value;
            }
        }
        
        public string ParameterValue {
            get {
                return this.parameterValueField;
            }
            set {
                this.parameterValueField = value;
            }
        }
        
        public t_DataProfile PresetProfile {
            get {
                return this.presetProfileField;
            }
            set {
                this.presetProfileField = value;
            }
        }
    }
}
