namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public enum e_ReminderType {
        
        All,
        
        None,
        
        [System.Xml.Serialization.XmlEnumAttribute("Post-Only")]
        PostOnly,
    }
}
