/*
 * Drives the meter pairing wizard: each step opens its own activity, with separate one-button,
 * multi-button and US-meter screens for the instruction and search steps. Instruction, search,
 * failure and completion screens are started for a result under
 * PairingActivityBase.FinishedPairFlow, while device choice and sync details start plainly and
 * meter registration builds its own NewTask intent. RetryPairing and ExitPairingWizard act on
 * whichever activity the base class reports as current, and hand the work to it when it is a
 * PairingActivityBase.
 */
using Android.Content;
using Telvimex.ObleVo.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.Settings.MeterRegistration;
using Telvimex.ObleVo.Android.Presentation.Settings.Pairing;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using Telvimex.Logging;
using Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing;

namespace Telvimex.ObleVo.Android.Navigation
{
    public class PairingNavigator : NavigatorBase, IPairingNavigator
    {
        public PairingNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        #region Choose Device

        public void ShowChoosePairingDevice()
        {
            StartActivity(typeof(ChoosePairingDeviceActivity));
        }

        #endregion

        #region Pairing Instructions

        public void ShowOneButtonPairingInstructions(PairingOptions data)
        {
            // Every wizard step passes FinishedPairFlow as its request code; new steps should keep
            // to it.
            StartActivityWithResult(typeof(OneButtonPairingInstructionsActivity), false, data, PairingActivityBase.FinishedPairFlow);
        }

        public void ShowMultiButtonPairingInstructions(PairingOptions data)
        {
            StartActivityWithResult(typeof(MultiButtonPairingInstructionsActivity), false, data, PairingActivityBase.FinishedPairFlow);
        }

        public void ShowUsMeterPairingInstructions(PairingOptions data)
        {
            StartActivityWithResult(typeof(UsMeterPairingInstructionsActivity), false, data, PairingActivityBase.FinishedPairFlow);
        }

        #endregion

        #region Searching For Devices

        public void ShowOneButtonSearchingForDevices(PairingOptions data)
        {
            StartActivityWithResult(typeof(OneButtonSearchingForDevicesActivity), false, data, PairingActivityBase.FinishedPairFlow);
        }

        public void ShowMultiButtonSearchingForDevices(PairingOptions data)
        {
            StartActivityWithResult(typeof(MultiButtonSearchingForDevicesActivity), false, data, PairingActivityBase.FinishedPairFlow);
        }

        public void ShowUsMeterSearchingForDevices(PairingOptions data)
        {
            StartActivityWithResult(typeof(UsMeterSearchForDevicesActivity), false, data, PairingActivityBase.FinishedPairFlow);
        }

        #endregion

        #region Pairing Failed

        public void ShowPairingFailure()
        {
            // The failure screen gets no payload, yet still uses the wizard request code.
            StartActivityWithResult(typeof(PairingFailedActivity), false, null, PairingActivityBase.FinishedPairFlow);
        }

        #endregion

        #region Pairing Finished

        public void ShowPairingFinished(PairingOptions data)
        {
            // data must not be null here, because ToString is called on it for the log before the
            // activity starts.
            Logger.Log(data.ToString());
            StartActivityWithResult(typeof(PairingCompleteActivity), false, data, PairingActivityBase.FinishedPairFlow);
        }

        public void ShowRegisterMeter(MacAddress meterMacAddress)
        {
            // Unlike the other steps, an explicit Intent is built here so the NewTask flag can be
            // set before it is passed to StartActivity together with the MAC address.
            var intent = new Intent(Context, typeof(RegisterMeterActivity));
            intent.SetFlags(ActivityFlags.NewTask);

            // Ensure 'OnActivityResult' is called (see https://stackoverflow.com/a/49075044).
            StartActivity(intent, global::Android.App.Result.FirstUser, true, meterMacAddress);
        }

        #endregion

        #region Retry Pairing

        public void RetryPairing()
        {
            // A pairing activity handles the retry itself; any other current activity is just
            // finished. A current activity must exist, since the fallback calls Finish on it.
            IActivity currentActivity = CurrentActivity;
            if (CurrentActivity is PairingActivityBase)
                (currentActivity as PairingActivityBase)?.RetryPairing();
            else
                currentActivity.Finish();
        }

        #endregion

        #region Exit Pairing

        public void ExitPairingWizard()
        {
            // Same dispatch as RetryPairing, but a pairing activity ends the whole flow through
            // FinishPairFlow instead of restarting it.
            IActivity currentActivity = CurrentActivity;
            if (CurrentActivity is PairingActivityBase)
                (currentActivity as PairingActivityBase)?.FinishPairFlow();
            else
                currentActivity.Finish();
        }

        #endregion

        #region Sync Details
        
        public void ShowSyncDetails(bool autoSendEnabled, bool syncTimeEnabled)
        {
            Logger.Log($@"autoSendEnabled: {autoSendEnabled}, syncTimeEnabled: {syncTimeEnabled}");
            // Both flags are logged, then carried to SyncDetailsActivity in one SyncDetailsData;
            // this screen is not started for a result.
            var data = new SyncDetailsData(autoSendEnabled, syncTimeEnabled);
                
            StartActivity(typeof (SyncDetailsActivity), null, false, data);
        }

        #endregion
    }
}
