/*
 * Search screen for one-button meters. SearchingForDevicesViewModelBase does all the scanning,
 * listing, pairing and timeout handling; this class only forwards its dependencies and picks the
 * instruction text.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class OneButtonSearchingForDevicesViewModel : SearchingForDevicesViewModelBase
    {
        public OneButtonSearchingForDevicesViewModel(ICommsHandler commsHandler, 
            IDialogBuilder dialogBuilder, 
            IPairingNavigator pairingNavigator,
            INoDevicesFoundTimer noDevicesFoundTimer,
            IMainDispatcher dispatcher,
            IEventTracker eventTracker)
            : base(commsHandler, dialogBuilder, pairingNavigator, noDevicesFoundTimer, dispatcher, eventTracker)
        {}

        /// <summary>
        /// The US meter search screen returns this same text; only the multi-button screen shows a
        /// different one.
        /// </summary>
        protected override string GetInstructionsText()
        {
            return AppResources.SearchForValueStreamInstructions;
        }
    }
}
