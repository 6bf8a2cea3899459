namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_DataType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.a1c")]
        cdfdata1c,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.albumin")]
        cdfdatalbumin,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.albumin.ex")]
        cdfdatalbuminex,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.bg")]
        cdfdatbg,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.bg.lab")]
        cdfdatbglab,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.bmi")]
        cdfdatbmi,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.bp.diastolic")]
        cdfdatbpdiastolic,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.bp.systolic")]
        cdfdatbpsystolic,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.carbohydrates")]
        cdfdatcarbohydrates,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.chol")]
        cdfdatchol,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.chol.hdl")]
        cdfdatcholhdl,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.chol.ldl")]
        cdfdatcholldl,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.chol.ratio")]
        cdfdatcholratio,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.creatinine")]
        cdfdatcreatinine,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.fructosamine")]
        cdfdatfructosamine,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.hba1c")]
        cdfdathba1c,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.height")]
        cdfdatheight,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.insulin.dose")]
        cdfdatinsulindose,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.insulin.rate")]
        cdfdatinsulinrate,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.insulin.tdd")]
        cdfdatinsulintdd,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.ketones")]
        cdfdatketones,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.micral")]
        cdfdatmicral,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.microalbumin")]
        cdfdatmicroalbumin,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.proteinuria")]
        cdfdatproteinuria,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.pulse")]
        cdfdatpulse,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.relative.factor")]
        cdfdatrelativefactor,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.absolute.offset")]
        cdfdatabsoluteoffset,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.temperature")]
        cdfdattemperature,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.triglycerides")]
        cdfdattriglycerides,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.weight")]
        cdfdatweight,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dat.meal.energy")]
        cdfdatmealenergy,
    }
}
