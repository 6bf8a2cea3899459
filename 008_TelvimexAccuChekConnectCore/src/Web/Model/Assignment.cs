namespace Telvimex.AccuChekConnect.Core.Web.Model {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ct_OrderedTestEvent))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public partial class ct_TestEvent {
        
        private System.DateTime eventDateTimeField;

        private bool eventDateTimeFieldSpecified;

        private ct_ResultReference beforeField;

        private ct_ResultReference afterField;

        public System.DateTime EventDateTime {
            get {
                return this.eventDateTimeField;
            }
            set {
                this.eventDateTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EventDateTimeSpecified {
            get {
                return this.eventDateTimeFieldSpecified;
            }
            set {
                this.eventDateTimeFieldSpecified = value;
            }
        }
        
        public ct_ResultReference Before {
            get {
                return this.beforeField;
            }
            set {
                this.beforeField = value;
            }
        }
        
        public ct_ResultReference After {
            get {
                return this.afterField;
            }
            set {
                this.afterField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public partial class ct_ResultReference {
        
        private ct_Reference resultReferenceField;
        
        public ct_Reference ResultReference {
            get {
                return this.resultReferenceField;
            }
            set {
                this.resultReferenceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public partial class ct_Reference {
        
        private string rootField;
        
        private string extensionField;
        
        private e_ReferenceType typeField;

        public ct_Reference() {
            this.typeField = e_ReferenceType.Local;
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
        [System.ComponentModel.DefaultValueAttribute(e_ReferenceType.Local)]
        public e_ReferenceType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public partial class ct_ThreeDayProfile {
        
        private ct_Day[] dayField;
        
        [System.Xml.Serialization.XmlElementAttribute("Day")]
        public ct_Day[] Day {
            get {
                return this.dayField;
            }
            set {
                this.dayField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public partial class ct_Day {
        
        private ct_TestEvent breakfastField;
        
        private ct_TestEvent lunchField;
        
        private ct_TestEvent dinnerField;
        
        private ct_SingleTestEvent bedtimeField;
        
        private string dayNumberField;
        
        public ct_TestEvent Breakfast {
            get {
                return this.breakfastField;
            }
            set {
                this.breakfastField = value;
            }
        }
        
        public ct_TestEvent Lunch {
            get {
                return this.lunchField;
            }
            set {
                this.lunchField = value;
            }
        }
        
        public ct_TestEvent Dinner {
            get {
                return this.dinnerField;
            }
            set {
                this.dinnerField = value;
            }
        }
        
        public ct_SingleTestEvent Bedtime {
            get {
                return this.bedtimeField;
            }
            set {
                this.bedtimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string dayNumber {
            get {
                return this.dayNumberField;
            }
            set {
                this.dayNumberField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public partial class ct_SingleTestEvent {
        
        private System.DateTime eventDateTimeField;
        
        private bool eventDateTimeFieldSpecified;
        
        private ct_Reference resultReferenceField;
        
        public System.DateTime EventDateTime {
            get {
                return this.eventDateTimeField;
            }
            set {
                this.eventDateTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EventDateTimeSpecified {
            get {
                return this.eventDateTimeFieldSpecified;
            }
            set {
                this.eventDateTimeFieldSpecified = value;
            }
        }
        
        public ct_Reference ResultReference {
            get {
                return this.resultReferenceField;
            }
            set {
                this.resultReferenceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public partial class ct_LogbookAssignment {
        
        private ct_ResultReference bloodGlucoseField;
        
        private ct_ResultReference a1CField;
        
        private ct_ResultReference temperatureField;
        
        private ct_ResultReference bloodPressureField;
        
        private ct_ResultReference heartRateField;
        
        private ct_ResultReference weightField;
        
        private ct_PatientEventReference[] medicationField;
        
        public ct_ResultReference BloodGlucose {
            get {
                return this.bloodGlucoseField;
            }
            set {
                this.bloodGlucoseField = value;
            }
        }
        
        public ct_ResultReference A1C {
            get {
                return this.a1CField;
            }
            set {
                this.a1CField = value;
            }
        }
        
        public ct_ResultReference Temperature {
            get {
                return this.temperatureField;
            }
            set {
                this.temperatureField = value;
            }
        }
        
        public ct_ResultReference BloodPressure {
            get {
                return this.bloodPressureField;
            }
            set {
                this.bloodPressureField = value;
            }
        }
        
        public ct_ResultReference HeartRate {
            get {
                return this.heartRateField;
            }
            set {
                this.heartRateField = value;
            }
        }
        
        public ct_ResultReference Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Medication")]
        public ct_PatientEventReference[] Medication {
            get {
                return this.medicationField;
            }
            set {
                this.medicationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public partial class ct_PatientEventReference {
        
        private ct_Reference patientEventReferenceField;
        
        public ct_Reference PatientEventReference {
            get {
                return this.patientEventReferenceField;
            }
            set {
                this.patientEventReferenceField = value;
            }
        }
    }
}
