namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1", IsNullable = false)]
    public class AssociationAccess {
    
        private string associationIdField;
    
        private AssociationCredentials associationCredentialsField;
    
        private Link[] linkField;
    
        public AssociationAccess() {
            this.AssociationCredentials = new AssociationCredentials();
        }
    
        public string AssociationId {
            get {
                return this.associationIdField;
            }
            set {
                this.associationIdField = value;
            }
        }
    
        public AssociationCredentials AssociationCredentials {
            get {
                return this.associationCredentialsField;
            }
            set {
                this.associationCredentialsField = value;
            }
        }
    
        [System.Xml.Serialization.XmlElementAttribute("Link")]
        public Link[] Link {
            get {
                return this.linkField;
            }
            set {
                this.linkField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    public class AssociationCredentials {
    
        private string associationUsernameField;
    
        private string associationSecretField;
    
        public string AssociationUsername {
            get {
                return this.associationUsernameField;
            }
            set {
                this.associationUsernameField = value;
            }
        }
    
        public string AssociationSecret {
            get {
                return this.associationSecretField;
            }
            set {
                this.associationSecretField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    public class Identifier {
    
        private string rootField;
    
        private string extensionField;
    
        public string Root {
            get {
                return this.rootField;
            }
            set {
                this.rootField = value;
            }
        }
    
        public string Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClientSoftwareInstance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClientSoftwareClass))]
    public abstract class ClientSoftwareBase {
    
        private string clientClassIdField;
    
        public string ClientClassId {
            get {
                return this.clientClassIdField;
            }
            set {
                this.clientClassIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    public class ClientSoftwareInstance : ClientSoftwareBase {
    
        private string clientInstanceIdField;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientSoftwareInstance"/> class.
        /// </summary>
        public ClientSoftwareInstance()
        {
            this.ClientInstanceId = string.Empty;
            this.ClientClassId = string.Empty;
        }

        public string ClientInstanceId {
            get {
                return this.clientInstanceIdField;
            }
            set {
                this.clientInstanceIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    public class ClientSoftwareClass : ClientSoftwareBase {
    
        private string clientSoftwareVersionField;
    
        private Link linkField;
    
        public string ClientSoftwareVersion {
            get {
                return this.clientSoftwareVersionField;
            }
            set {
                this.clientSoftwareVersionField = value;
            }
        }
    
        public Link Link {
            get {
                return this.linkField;
            }
            set {
                this.linkField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    public class Link {
    
        private string hrefField;
    
        private string relField;
    
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
        public string href {
            get {
                return this.hrefField;
            }
            set {
                this.hrefField = value;
            }
        }
    
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rel {
            get {
                return this.relField;
            }
            set {
                this.relField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.telvimex.com/diagnostics/ac360web/devicedataservice/v1")]
    public class PatientData {
    
        private string patientGuidField;
    
        private Identifier patientIdentifierField;
    
        private string firstNameField;
    
        private string lastNameField;
    
        private System.DateTime birthDateField;
    
        private bool birthDateFieldSpecified;
    
        private string eMailAddressField;
    
        private string diabetesTypeField;
    
        private string[] diabetesTherapyTypesField;
    
        public string PatientGuid {
            get {
                return this.patientGuidField;
            }
            set {
                this.patientGuidField = value;
            }
        }
    
        public Identifier PatientIdentifier {
            get {
                return this.patientIdentifierField;
            }
            set {
                this.patientIdentifierField = value;
            }
        }
    
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
    
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
    
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime BirthDate {
            get {
                return this.birthDateField;
            }
            set {
                this.birthDateField = value;
            }
        }
    
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BirthDateSpecified {
            get {
                return this.birthDateFieldSpecified;
            }
            set {
                this.birthDateFieldSpecified = value;
            }
        }
    
        public string EMailAddress {
            get {
                return this.eMailAddressField;
            }
            set {
                this.eMailAddressField = value;
            }
        }
    
        public string DiabetesType {
            get {
                return this.diabetesTypeField;
            }
            set {
                this.diabetesTypeField = value;
            }
        }
    
        [System.Xml.Serialization.XmlArrayItemAttribute("DiabetesTherapyType", IsNullable = false)]
        public string[] DiabetesTherapyTypes {
            get {
                return this.diabetesTherapyTypesField;
            }
            set {
                this.diabetesTherapyTypesField = value;
            }
        }
    }
}
