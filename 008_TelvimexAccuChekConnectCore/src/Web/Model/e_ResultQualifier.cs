namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.telvimex.com/diagnostics/CDF/v1")]
    public enum e_ResultQualifier {
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.fmdba.meal.none")]
        cdfresqadvicefmdbamealnone,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.fmdba.meal.breakfast")]
        cdfresqadvicefmdbamealbreakfast,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.fmdba.meal.lunch")]
        cdfresqadvicefmdbameallunch,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.fmdba.meal.dinner")]
        cdfresqadvicefmdbamealdinner,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.fmdba.meal.snack")]
        cdfresqadvicefmdbamealsnack,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.fmdba.meal.teatime")]
        cdfresqadvicefmdbamealteatime,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.type.cc")]
        cdfresqadvicetypecc,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.type.fmdba")]
        cdfresqadvicetypefmdba,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.control.L")]
        cdfresqcontrolL,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.user.event.default")]
        cdfresqusereventdefault,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.total")]
        cdfresqadvicetotal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.bolus.meal")]
        cdfresqadvicebolusmeal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.bolus.correction")]
        cdfresqadviceboluscorrection,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.carbs")]
        cdfresqadvicecarbs,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.accepted")]
        cdfresqadviceaccepted,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.advice.changed")]
        cdfresqadvicechanged,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.meal.before")]
        cdfresqtimingmealbefore,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.meal.after")]
        cdfresqtimingmealafter,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.breakfast.before")]
        cdfresqtimingbreakfastbefore,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.breakfast.after")]
        cdfresqtimingbreakfastafter,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.lunch.before")]
        cdfresqtiminglunchbefore,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.lunch.after")]
        cdfresqtiminglunchafter,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.teatime.before")]
        cdfresqtimingteatimebefore,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.teatime.after")]
        cdfresqtimingteatimeafter,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.snack.before")]
        cdfresqtimingsnackbefore,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.snack.after")]
        cdfresqtimingsnackafter,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.dinner.before")]
        cdfresqtimingdinnerbefore,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.dinner.after")]
        cdfresqtimingdinnerafter,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.bedtime")]
        cdfresqtimingbedtime,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.midsleep")]
        cdfresqtimingmidsleep,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.fasting")]
        cdfresqtimingfasting,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.timing.other")]
        cdfresqtimingother,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.result.flag.deleted")]
        cdfresqresultflagdeleted,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.result.flag.dt.notset")]
        cdfresqresultflagdtnotset,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.result.flag.range.above")]
        cdfresqresultflagrangeabove,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.result.flag.range.below")]
        cdfresqresultflagrangebelow,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.result.flag.out.of.sequence")]
        cdfresqresultflagoutofsequence,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.statistics.type.avg")]
        cdfresqstatisticstypeavg,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.statistics.type.min")]
        cdfresqstatisticstypemin,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.statistics.type.max")]
        cdfresqstatisticstypemax,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.statistics.type.median")]
        cdfresqstatisticstypemedian,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.statistics.type.total")]
        cdfresqstatisticstypetotal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.statistics.type.stdev")]
        cdfresqstatisticstypestdev,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.bolus.type.standard")]
        cdfresquprbolustypestandard,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.bolus.type.remote")]
        cdfresquprbolustyperemote,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.bolus.type.scroll")]
        cdfresquprbolustypescroll,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.bolus.type.multiwave")]
        cdfresquprbolustypemultiwave,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.slowbolus.type.extended")]
        cdfresquprslowbolustypeextended,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.slowbolus.type.multiwave")]
        cdfresquprslowbolustypemultiwave,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.flag.basal.real")]
        cdfresquprflagbasalreal,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.flag.temp.basal.real.start")]
        cdfresquprflagtempbasalrealstart,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.flag.temp.basal.real.stop")]
        cdfresquprflagtempbasalrealstop,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.flag.slowbolus.real.start")]
        cdfresquprflagslowbolusrealstart,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.upr.flag.slowbolus.real.stop")]
        cdfresquprflagslowbolusrealstop,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.meal.none")]
        cdfresqstatemealnone,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.meal.small")]
        cdfresqstatemealsmall,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.meal.medium")]
        cdfresqstatemealmedium,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.meal.large")]
        cdfresqstatemeallarge,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.energy.low")]
        cdfresqstateenergylow,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.energy.medium.low")]
        cdfresqstateenergymediumlow,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.energy.medium")]
        cdfresqstateenergymedium,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.energy.medium.high")]
        cdfresqstateenergymediumhigh,
        
        [System.Xml.Serialization.XmlEnumAttribute("cdf.resq.state.energy.high")]
        cdfresqstateenergyhigh,
    }
}
