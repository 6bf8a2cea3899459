namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_ResultType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.res.measurement")]
        cdfresmeasurement,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.res.measurement.statistics")]
        cdfresmeasurementstatistics,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.res.monitoring.upr.basal")]
        cdfresmonitoringuprbasal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.res.monitoring.upr.tmpbasal")]
        cdfresmonitoringuprtmpbasal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.res.monitoring.upr.bolus")]
        cdfresmonitoringuprbolus,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.res.monitoring.upr.slowbolus")]
        cdfresmonitoringuprslowbolus,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.res.monitoring.upr.day")]
        cdfresmonitoringuprday,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.res.advice")]
        cdfresadvice,
    }
}
