namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(t_DeviceParameter))]
    public class et_DeviceParameter
    {
    
        private rt_DeviceParameterType deviceParameterTypeField;
    
        private string parameterValueField;

        private string rootField;

        private string extensionField;

        private e_SyncChangeType changeField;

        private bool changeFieldSpecified;

        public rt_DeviceParameterType DeviceParameterType
        {
            get
            {
                return this.deviceParameterTypeField;
            }
            set
            {
                this.deviceParameterTypeField = value;
            }
        }

        public string ParameterValue
        {
            get
            {
                return this.parameterValueField;
            }
            set
            {
                this.parameterValueField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Root
        {
            get
            {
                return this.rootField;
            }
            set
            {
                this.rootField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Extension
        {
            get
            {
                return this.extensionField;
            }
            set
            {
                this.extensionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public e_SyncChangeType Change
        {
            get
            {
                return this.changeField;
            }
            set
            {
                this.changeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChangeSpecified
        {
            get
            {
                return this.changeFieldSpecified;
            }
            set
            {
                this.changeFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_DeviceParameter : et_DeviceParameter
    {

        private t_DataProfile presetProfileField;

        public t_DataProfile PresetProfile
        {
            get
            {
                return this.presetProfileField;
            }
            set
            {
                this.presetProfileField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class rt_DataType
    {
    
        private object itemField;
    
        [System.Xml.Serialization.XmlElementAttribute("GlobalUID", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TypeKey", typeof(e_DataType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class rt_DeviceParameterType
    {
    
        private object itemField;
    
        [System.Xml.Serialization.XmlElementAttribute("GlobalUID", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("TypeKey", typeof(e_DeviceParameterType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_ProfileSegment
    {
    
        private int startOffsetField;
    
        private decimal dataValueField;

        private string rootField;

        private string extensionField;

        private e_SyncChangeType changeField;
    
        private bool changeFieldSpecified;
    
        public int StartOffset {
            get {
                return this.startOffsetField;
            }
            set {
                this.startOffsetField = value;
            }
        }
    
        public decimal DataValue {
            get {
                return this.dataValueField;
            }
            set {
                this.dataValueField = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Root
        {
            get
            {
                return this.rootField;
            }
            set
            {
                this.rootField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Extension
        {
            get
            {
                return this.extensionField;
            }
            set
            {
                this.extensionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public e_SyncChangeType Change
        {
            get
            {
                return this.changeField;
            }
            set
            {
                this.changeField = value;
            }
        }
    
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChangeSpecified {
            get {
                return this.changeFieldSpecified;
            }
            set {
                this.changeFieldSpecified = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(t_DataProfile))]
    public class et_DataProfile
    {
    
        private string customNameField;
    
        private string rootField;
    
        private string extensionField;
    
        private e_SyncChangeType changeField;
    
        private bool changeFieldSpecified;
    
        public string CustomName {
            get {
                return this.customNameField;
            }
            set {
                this.customNameField = value;
            }
        }
    
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Root {
            get {
                return this.rootField;
            }
            set {
                this.rootField = value;
            }
        }
    
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
    
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public e_SyncChangeType Change {
            get {
                return this.changeField;
            }
            set {
                this.changeField = value;
            }
        }
    
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChangeSpecified {
            get {
                return this.changeFieldSpecified;
            }
            set {
                this.changeFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_DataProfile : et_DataProfile
    {

        private et_ProfileSegment[] profileSegmentsField;

        private rt_DataType dataTypeField;

        [System.Xml.Serialization.XmlArrayItemAttribute("ProfileSegment", IsNullable = false)]
        public et_ProfileSegment[] ProfileSegments {
            get {
                return this.profileSegmentsField;
            }
            set {
                this.profileSegmentsField = value;
            }
        }

        public rt_DataType DataType {
            get {
                return this.dataTypeField;
            }
            set {
                this.dataTypeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_DeviceFlagType
    {
    
        private e_DeviceFlagType typeKeyField;
    
        public e_DeviceFlagType TypeKey {
            get {
                return this.typeKeyField;
            }
            set {
                this.typeKeyField = value;
            }
        }
    }
}
