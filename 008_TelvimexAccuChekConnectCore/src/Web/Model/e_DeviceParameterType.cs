namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_DeviceParameterType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.date")]
        cdfdprmdate,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.time")]
        cdfdprmtime,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.date.time")]
        cdfdprmdatetime,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.date.format")]
        cdfdprmdateformat,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.time.format")]
        cdfdprmtimeformat,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.pump.timer")]
        cdfdprmpumptimer,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.application.version")]
        cdfdprmapplicationversion,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.basal.rate.profile")]
        cdfdprmbasalrateprofile,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.basal.rate.profile.active")]
        cdfdprmbasalrateprofileactive,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.hourly.basal.rate")]
        cdfdprmmaxhourlybasalrate,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.bolus.amount")]
        cdfdprmmaxbolusamount,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.bolus.amount.std.rc")]
        cdfdprmmaxbolusamountstdrc,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.bolus.amount.std.step")]
        cdfdprmmaxbolusamountstdstep,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.bolus.amount.scroll")]
        cdfdprmmaxbolusamountscroll,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.bolus.amount.extended")]
        cdfdprmmaxbolusamountextended,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.bolus.amount.multiwave")]
        cdfdprmmaxbolusamountmultiwave,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.tbr.default.factor")]
        cdfdprmtbrdefaultfactor,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.tbr.max.factor")]
        cdfdprmtbrmaxfactor,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.tbr.max.duration")]
        cdfdprmtbrmaxduration,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.tbr.duration.step")]
        cdfdprmtbrdurationstep,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.tbr.alarm.enable")]
        cdfdprmtbralarmenable,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.tbr.bolus.step")]
        cdfdprmtbrbolusstep,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.bolus.duration.extended")]
        cdfdprmmaxbolusdurationextended,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.max.bolus.duration.multiwave")]
        cdfdprmmaxbolusdurationmultiwave,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.bolus.step.duration.extended")]
        cdfdprmbolusstepdurationextended,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.bolus.step.duration.multiwave")]
        cdfdprmbolusstepdurationmultiwave,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dprm.insulin.concentration")]
        cdfdprminsulinconcentration,
    }
}
