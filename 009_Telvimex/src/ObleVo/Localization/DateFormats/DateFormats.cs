namespace Telvimex.ObleVo.Localization.DateFormats {
    
    
    /// <summary>
    ///   The date formats under the namespace the ObleVo callers name: the same resources as
    ///   Telvimex.AccuChekConnect.Localization.DateFormats.DateFormats, whose members and Culture it inherits.
    /// </summary>
    public class DateFormats : global::Telvimex.AccuChekConnect.Localization.DateFormats.DateFormats {
        
        internal DateFormats() {
        }
    }
}
