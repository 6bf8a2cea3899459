namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_EventAttributeType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.complic.comments")]
        cdfevatcompliccomments,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.complic.findings")]
        cdfevatcomplicfindings,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.complic.symptom.01")]
        cdfevatcomplicsymptom01,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.complic.symptom.02")]
        cdfevatcomplicsymptom02,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.complic.symptom.03")]
        cdfevatcomplicsymptom03,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.edu.administered.by")]
        cdfevateduadministeredby,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.edu.comments")]
        cdfevateducomments,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.edu.description")]
        cdfevatedudescription,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.prescr.dose")]
        cdfevatprescrdose,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evat.prescr.comments")]
        cdfevatprescrcomments,
    }
}
