/*
 * Instructions step for one-button meters, reached from the ValueStream choice: it shows two
 * localized steps and, on Next, forwards the PairingOptions to the one-button search screen.
 */
using System;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class OneButtonPairingInstructionsViewModel : PairingInstructionsViewModelBase
    {
        public OneButtonPairingInstructionsViewModel(IPairingNavigator navigator) : base(navigator)
        {
        }

        protected override string GetInstructionsText()
        {
            // The two steps are joined with the platform newline so they appear on separate lines.
            return AppResources.SettingsPairingValueStreamInstructionsStep1 + Environment.NewLine + AppResources.SettingsPairingValueStreamInstructionsStep2;
        }

        protected override void Next()
        {
            Navigator.ShowOneButtonSearchingForDevices(PairingOptions);
        }
    }
}
