namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_SlotType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.slot.01")]
        cdfslot01,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.slot.02")]
        cdfslot02,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.slot.03")]
        cdfslot03,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.slot.04")]
        cdfslot04,
    }
}
