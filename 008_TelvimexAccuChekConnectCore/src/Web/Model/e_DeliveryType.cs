namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_DeliveryType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.deltp.injection")]
        cdfdeltpinjection,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.deltp.pump")]
        cdfdeltppump,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.deltp.inhaled")]
        cdfdeltpinhaled,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.deltp.oral")]
        cdfdeltporal,
    }
}
