/*
 * First step of the pairing wizard, where the user picks the meter type. Each of the three
 * commands passes the same PairingOptions object to the navigator, which opens the matching
 * instructions screen.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class ChoosePairingDeviceViewModel : ScreenViewModel
    {
        private readonly IPairingNavigator _pairingNavigator;
        private readonly PairingOptions _pairingOptions;

        public ICommand ValueStreamInstructions { get; private set; }
        public ICommand BridgeAndMainStreamInstructions { get; private set; }
        public ICommand UsMeterInstructions { get; private set; }
        
        public ChoosePairingDeviceViewModel(IPairingNavigator pairingNavigator)
        {
            _pairingNavigator = pairingNavigator;

            // The ValueStream command opens the one-button flow, and the BridgeAndMainStream
            // command opens the multi-button flow.
            ValueStreamInstructions = new DelegateCommand(ShowOneButtonPairingInstructions);
            BridgeAndMainStreamInstructions = new DelegateCommand(ShowMultiButtonPairingInstructions);
            UsMeterInstructions = new DelegateCommand(ShowUsMeterPairingInstructions);
            // Created once per screen with auto-send and time sync switched on; every command
            // passes this same instance rather than a fresh one.
            _pairingOptions = new PairingOptions()
            {
                AutoSendEnabled = true,
                SyncTimeEnabled = true
            };
        }

        private void ShowMultiButtonPairingInstructions()
        {
            _pairingNavigator.ShowMultiButtonPairingInstructions(_pairingOptions);
        }

        private void ShowOneButtonPairingInstructions()
        {
            _pairingNavigator.ShowOneButtonPairingInstructions(_pairingOptions);
        }

        private void ShowUsMeterPairingInstructions()
        {
            _pairingNavigator.ShowUsMeterPairingInstructions(_pairingOptions);
        }
    }
}
