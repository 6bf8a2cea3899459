namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_EventQualifier {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.adrenal")]
        cdfevqcomplicationregionadrenal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.auton.np")]
        cdfevqcomplicationregionautonnp,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.arms")]
        cdfevqcomplicationregionarms,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.brain")]
        cdfevqcomplicationregionbrain,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.eyes")]
        cdfevqcomplicationregioneyes,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.feet")]
        cdfevqcomplicationregionfeet,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.hands")]
        cdfevqcomplicationregionhands,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.head")]
        cdfevqcomplicationregionhead,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.heart")]
        cdfevqcomplicationregionheart,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.internal")]
        cdfevqcomplicationregioninternal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.kidneys")]
        cdfevqcomplicationregionkidneys,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.legs")]
        cdfevqcomplicationregionlegs,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.sensm.np")]
        cdfevqcomplicationregionsensmnp,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.thyroid")]
        cdfevqcomplicationregionthyroid,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.torso")]
        cdfevqcomplicationregiontorso,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.complication.region.other")]
        cdfevqcomplicationregionother,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.exercise.intensity.level.010")]
        cdfevqexerciseintensitylevel010,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.exercise.intensity.level.020")]
        cdfevqexerciseintensitylevel020,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.evq.exercise.intensity.level.030")]
        cdfevqexerciseintensitylevel030,
    }
}
