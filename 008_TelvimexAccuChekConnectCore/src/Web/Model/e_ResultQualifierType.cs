namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_ResultQualifierType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.control")]
        cdfrqtypecontrol,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.device.event")]
        cdfrqtypedeviceevent,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.user.event")]
        cdfrqtypeuserevent,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.result.flag")]
        cdfrqtyperesultflag,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.upr.basal.profile")]
        cdfrqtypeuprbasalprofile,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.upr.bolus.type")]
        cdfrqtypeuprbolustype,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.upr.slowbolus.type")]
        cdfrqtypeuprslowbolustype,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.upr.flag.basal")]
        cdfrqtypeuprflagbasal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.upr.flag.temp.basal")]
        cdfrqtypeuprflagtempbasal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.upr.flag.slowbolus")]
        cdfrqtypeuprflagslowbolus,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.statistics.type")]
        cdfrqtypestatisticstype,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.advice")]
        cdfrqtypeadvice,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.timing")]
        cdfrqtypetiming,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.state.emotional")]
        cdfrqtypestateemotional,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.state.health")]
        cdfrqtypestatehealth,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.state.energy")]
        cdfrqtypestateenergy,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.rqtype.state.meal")]
        cdfrqtypestatemeal,
    }
}
