namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_EventQualifierType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evqt.complic.bodyreg")]
        cdfevqtcomplicbodyreg,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evqt.complic.severity")]
        cdfevqtcomplicseverity,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evqt.exercise.intensity")]
        cdfevqtexerciseintensity,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evqt.exercise.type")]
        cdfevqtexercisetype,
    }
}
