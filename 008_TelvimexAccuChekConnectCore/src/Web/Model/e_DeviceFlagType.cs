namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_DeviceFlagType {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.plaintext")]
        cdfdflagplaintext,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.replace.pump")]
        cdfdflagupreventreplacepump,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.replace.reservoir")]
        cdfdflagupreventreplacereservoir,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.powerup")]
        cdfdflagupreventpowerup,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.dttm.change")]
        cdfdflagupreventdttmchange,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.powerdown")]
        cdfdflagupreventpowerdown,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.basalprofile.switch")]
        cdfdflagupreventbasalprofileswitch,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.new.dttm")]
        cdfdflagupreventnewdttm,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.rewind.piston.rod")]
        cdfdflagupreventrewindpistonrod,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.pumpstate.to.run")]
        cdfdflagupreventpumpstatetorun,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.pumpstate.to.stop")]
        cdfdflagupreventpumpstatetostop,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.pumpstate.to.pause")]
        cdfdflagupreventpumpstatetopause,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.basalrate.change")]
        cdfdflagupreventbasalratechange,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.prime.infusion.set")]
        cdfdflagupreventprimeinfusionset,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.other")]
        cdfdflagupreventother,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.low.cartridge")]
        cdfdflagupreventalarmlowcartridge,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.low.pwp")]
        cdfdflagupreventalarmlowpwp,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.set.td")]
        cdfdflagupreventalarmsettd,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.cartradp")]
        cdfdflagupreventalarmcartradp,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.alarmclock")]
        cdfdflagupreventalarmalarmclock,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.end.use")]
        cdfdflagupreventalarmenduse,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.cancel.tbasal")]
        cdfdflagupreventalarmcanceltbasal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.over.tmpb")]
        cdfdflagupreventalarmovertmpb,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.cancel.bolus")]
        cdfdflagupreventalarmcancelbolus,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.alert.pmptime")]
        cdfdflagupreventalarmalertpmptime,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.alarm.other")]
        cdfdflagupreventalarmother,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.cartr.empty")]
        cdfdflagupreventerrorcartrempty,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.depleted.pwp")]
        cdfdflagupreventerrordepletedpwp,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.auto.off")]
        cdfdflagupreventerrorautooff,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.occlusion")]
        cdfdflagupreventerrorocclusion,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.end.use")]
        cdfdflagupreventerrorenduse,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.mechanical")]
        cdfdflagupreventerrormechanical,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.electronic")]
        cdfdflagupreventerrorelectronic,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.intr.pw")]
        cdfdflagupreventerrorintrpw,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.end.op")]
        cdfdflagupreventerrorendop,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.cart")]
        cdfdflagupreventerrorcart,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.notprimed.set")]
        cdfdflagupreventerrornotprimedset,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.int.data")]
        cdfdflagupreventerrorintdata,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.language")]
        cdfdflagupreventerrorlanguage,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.changed.ins")]
        cdfdflagupreventerrorchangedins,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.dflag.upr.event.error.other")]
        cdfdflagupreventerrorother,
    }
}
