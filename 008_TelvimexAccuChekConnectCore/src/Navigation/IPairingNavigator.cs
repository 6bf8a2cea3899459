/*
 * Declares the screens of the meter pairing wizard on top of the base navigator. The instruction
 * and device-search steps each come in one-button, multi-button and US meter variants, and each of
 * these takes a PairingOptions value.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.MeterComms;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface IPairingNavigator : IBaseNavigator
    {
        void ShowChoosePairingDevice();
        void ShowOneButtonPairingInstructions(PairingOptions data);
        void ShowMultiButtonPairingInstructions(PairingOptions data);
        void ShowUsMeterPairingInstructions(PairingOptions data);
        void ShowOneButtonSearchingForDevices(PairingOptions data);
        void ShowMultiButtonSearchingForDevices(PairingOptions data);
        void ShowUsMeterSearchingForDevices(PairingOptions data);
        void ShowPairingFailure();
        void ShowPairingFinished(PairingOptions data);
        void RetryPairing();
        void ExitPairingWizard();
        /// <summary>
        /// Takes the paired meter's MacAddress, the same key IRegisteredMeterRepository looks
        /// meters up by.
        /// </summary>
        void ShowRegisterMeter(MacAddress meterMacAddress);
        void ShowSyncDetails(bool autoSendEnabled, bool syncTimeEnabled);
    }
}
