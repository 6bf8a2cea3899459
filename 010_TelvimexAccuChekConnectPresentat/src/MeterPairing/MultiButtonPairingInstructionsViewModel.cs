/*
 * Instructions step for multi-button meters: it hands the localized instruction text to the shared
 * base screen and, on Next, forwards the PairingOptions it received to the multi-button search
 * screen.
 */
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class MultiButtonPairingInstructionsViewModel : PairingInstructionsViewModelBase
    {
        public MultiButtonPairingInstructionsViewModel(IPairingNavigator navigator) : base(navigator)
        {
        }

        protected override string GetInstructionsText()
        {
            return AppResources.MultiButtonMeterInstructions;
        }

        protected override void Next()
        {
            Navigator.ShowMultiButtonSearchingForDevices(PairingOptions);
        }
    }
}
