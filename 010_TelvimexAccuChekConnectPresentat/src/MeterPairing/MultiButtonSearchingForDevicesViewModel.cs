/*
 * Search screen for multi-button meters. Scanning, listing, pairing and the no-devices timeout all
 * live in SearchingForDevicesViewModelBase; this class only passes its dependencies up and chooses
 * the instruction text.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class MultiButtonSearchingForDevicesViewModel : SearchingForDevicesViewModelBase
    {
        public MultiButtonSearchingForDevicesViewModel(ICommsHandler commsHandler, 
            IDialogBuilder dialogBuilder, 
            IPairingNavigator pairingNavigator,
            INoDevicesFoundTimer noDevicesFoundTimer,
            IMainDispatcher dispatcher,
            IEventTracker eventTracker)
            : base(commsHandler, dialogBuilder, pairingNavigator, noDevicesFoundTimer, dispatcher, eventTracker)
        {}

        /// <summary>
        /// Unlike the one-button and US search screens, this one shows the phone setup message.
        /// </summary>
        protected override string GetInstructionsText()
        {
            return AppResources.SetupYourPhoneMsg;
        }
    }
}
