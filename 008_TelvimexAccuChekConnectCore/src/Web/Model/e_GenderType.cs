namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_GenderType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.gen.female")]
        cdfgenfemale,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.gen.male")]
        cdfgenmale,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.gen.unknown")]
        cdfgenunknown,
    }
}
