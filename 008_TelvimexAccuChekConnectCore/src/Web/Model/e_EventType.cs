namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_EventType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evt.education")]
        cdfevteducation,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evt.exercise")]
        cdfevtexercise,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evt.officevisit")]
        cdfevtofficevisit,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evt.prescription")]
        cdfevtprescription,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evt.complication")]
        cdfevtcomplication,
    }
}
