namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_TargetLabel {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tlbl.allday")]
        cdftlblallday,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tlbl.timedefined")]
        cdftlbltimedefined,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tlbl.premeal")]
        cdftlblpremeal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tlbl.postmeal")]
        cdftlblpostmeal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tlbl.bedtime")]
        cdftlblbedtime,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.tlbl.midsleep")]
        cdftlblmidsleep,
    }
}
