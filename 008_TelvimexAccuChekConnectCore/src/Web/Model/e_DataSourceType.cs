namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_DataSourceType
    {        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.manual")]
        cdfdsrcmanual,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.file")]
        cdfdsrcfile,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.file.rdm")]
        cdfdsrcfilerdm,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.file.cef")]
        cdfdsrcfilecef,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem")]
        cdfdsrcextsystem,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem.hl7")]
        cdfdsrcextsystemhl7,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem.360web")]
        cdfdsrcextsystem360web,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem.continua.hrn")]
        cdfdsrcextsystemcontinuahrn,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem.continua.wan")]
        cdfdsrcextsystemcontinuawan,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem.emr")]
        cdfdsrcextsystememr,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem.lab")]
        cdfdsrcextsystemlab,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem.camitpro")]
        cdfdsrcextsystemcamitpro,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.extsystem.compass")]
        cdfdsrcextsystemcompass,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device")]
        cdfdsrcdevice,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.bgmeter")]
        cdfdsrcdevicebgmeter,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.insulinpump")]
        cdfdsrcdeviceinsulinpump,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.im.bgmeter")]
        cdfdsrcdeviceimbgmeter,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.im.insulinpump")]
        cdfdsrcdeviceiminsulinpump,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.im.manual")]
        cdfdsrcdeviceimmanual,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee")]
        cdfdsrcdeviceieee,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.glucose")]
        cdfdsrcdeviceieeeglucose,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.bloodpressure")]
        cdfdsrcdeviceieeebloodpressure,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.thermometer")]
        cdfdsrcdeviceieeethermometer,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.weightscale")]
        cdfdsrcdeviceieeeweightscale,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.pulseox")]
        cdfdsrcdeviceieeepulseox,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.insulinpump")]
        cdfdsrcdeviceieeeinsulinpump,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.peakflow")]
        cdfdsrcdeviceieeepeakflow,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.cardiofitness")]
        cdfdsrcdeviceieeecardiofitness,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.strengthfitness")]
        cdfdsrcdeviceieeestrengthfitness,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.activityhub")]
        cdfdsrcdeviceieeeactivityhub,

        [System.Xml.Serialization.XmlEnumAttribute("cdf.dsrc.device.ieee.medmonitor")]
        cdfdsrcdeviceieeemedmonitor,
    }
}
