/*
 * Starts meter pairing, first turning Bluetooth on if it is off. ShowPairMeter checks
 * IBluetoothStatus. If Bluetooth is disabled, it runs the enable workflow with localized prompt
 * texts. It moves to the device-selection screen only when Bluetooth is already on or the workflow
 * returns Success. For any other result the method ends without navigating.
 */
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class BluetoothPairingViewModel : IBluetoothPairingViewModel
    {
        private IEnableBluetoothWorkflow _enableBluetoothWorkflow;
        private IBluetoothStatus _bluetoothStatus;
        private IPairingNavigator _pairingNavigator;

        public BluetoothPairingViewModel(IBluetoothStatus bluetoothStatus, IEnableBluetoothWorkflow enableBluetoothWorkflow, IPairingNavigator pairingNavigator)
        {
            _pairingNavigator = pairingNavigator;
            _bluetoothStatus = bluetoothStatus;
            _enableBluetoothWorkflow = enableBluetoothWorkflow;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe its completion. Navigation
        /// happens after the awaited workflow returns.
        /// </summary>
        public async void ShowPairMeter()
        {
            var success = _bluetoothStatus.IsBluetoothEnabled;

            if (!success)
            {
                var result = await TryEnableBt();
                // Every result other than Success, such as the user declining or an error, leaves
                // success false and skips navigation.
                success = result == EnableBluetoothResult.Success;
            }

            if (success)
            {
                _pairingNavigator.ShowChoosePairingDevice();
            }
        }        

        private Task<EnableBluetoothResult> TryEnableBt()
        {
            // Passes the title, description and error text the workflow shows to the user. The
            // result it returns decides whether ShowPairMeter navigates.
            return _enableBluetoothWorkflow.ExecuteAsync(
                        AppResources.TurnOnBluetoothTitle,
                         AppResources.TurnOnBluetoothDescription,
                         AppResources.BluetoothTurnOnError);
        }
    }
}
