namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_DiabetesType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.diab.gestational")]
        cdfdiabgestational,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.diab.type1")]
        cdfdiabtype1,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.diab.type2")]
        cdfdiabtype2,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.diab.other")]
        cdfdiabother,
    }
}
