namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_MedicationClassType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.medcls.insulin.rapid")]
        cdfmedclsinsulinrapid,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.medcls.insulin.short")]
        cdfmedclsinsulinshort,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.medcls.insulin.intermediate")]
        cdfmedclsinsulinintermediate,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.medcls.insulin.long")]
        cdfmedclsinsulinlong,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.medcls.insulin.mixed")]
        cdfmedclsinsulinmixed,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.medcls.insulin.inhaled")]
        cdfmedclsinsulininhaled,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.medcls.insulin.other")]
        cdfmedclsinsulinother,
    }
}
