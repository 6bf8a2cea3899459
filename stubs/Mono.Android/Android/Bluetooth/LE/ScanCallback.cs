// Stand-in for android.bluetooth.le.ScanCallback and its constants: the app derives from it to hear
// scan results.
using System.Collections.Generic;

namespace Android.Bluetooth.LE
{
    /// <summary>
    /// Result kinds, failure codes, and scan handlers that do nothing unless overridden.
    /// </summary>
    public enum ScanCallbackType
    {
        AllMatches = 1,
        FirstMatch = 2,
        MatchLost = 4,
    }

    public enum ScanFailure
    {
        AlreadyStarted = 1,
        ApplicationRegistrationFailed = 2,
        InternalError = 3,
        FeatureUnsupported = 4,
    }

    public abstract class ScanCallback : Java.Lang.Object
    {
        public virtual void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
        }

        public virtual void OnBatchScanResults(IList<ScanResult> results)
        {
        }

        public virtual void OnScanFailed(ScanFailure errorCode)
        {
        }
    }
}
