/*
 * Instructions step for US meters: it shows two localized steps and, on Next, forwards the
 * PairingOptions to the US meter search screen.
 */
using System;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class UsMeterPairingInstructionsViewModel : PairingInstructionsViewModelBase
    {
        public UsMeterPairingInstructionsViewModel(IPairingNavigator navigator) : base(navigator)
        {
        }

        protected override string GetInstructionsText()
        {
            // The steps are joined with the platform newline so each one appears on its own line.
            return AppResources.SettingsPairingUsMeterInstructionsStep1 + Environment.NewLine + AppResources.SettingsPairingUsMeterInstructionsStep2;
        }

        protected override void Next()
        {
            Navigator.ShowUsMeterSearchingForDevices(PairingOptions);
        }
    }
}
