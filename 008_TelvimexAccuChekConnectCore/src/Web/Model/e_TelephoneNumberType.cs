namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_TelephoneNumberType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tel.day")]
        cdftelday,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tel.evening")]
        cdftelevening,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tel.home")]
        cdftelhome,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tel.cell")]
        cdftelcell,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tel.fax")]
        cdftelfax,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tel.office")]
        cdfteloffice,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tel.emergency")]
        cdftelemergency,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tel.other")]
        cdftelother,
    }
}
