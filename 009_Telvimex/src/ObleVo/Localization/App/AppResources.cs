namespace Telvimex.ObleVo.Localization.App {
    
    
    /// <summary>
    ///   The app's strings under the namespace the ObleVo callers name: the same resources as
    ///   Telvimex.AccuChekConnect.Localization.App.AppResources, whose members and Culture it inherits.
    /// </summary>
    public class AppResources : global::Telvimex.AccuChekConnect.Localization.App.AppResources {
        
        internal AppResources() {
        }
    }
}
