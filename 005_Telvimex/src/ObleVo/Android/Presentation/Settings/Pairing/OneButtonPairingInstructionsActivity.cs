/*
 * Pairing-instructions screen for one-button meters: it plugs the one-button view model and meter
 * image into the shared instructions base.
 */
using Android.App;
using Android.Graphics.Drawables;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing;

namespace Telvimex.ObleVo.Android.Presentation.Settings.Pairing
{
    [Activity]
    public class OneButtonPairingInstructionsActivity : PairingInstructionsActivityBase
    {
        /// <summary>
        /// Screen name sent to analytics. The multi-button instructions screen does not override
        /// this, so it keeps whatever the base returns.
        /// </summary>
        public override string AnalyticsScreenName => "Meter Pair 1-Button Start Pairing";

        protected override PairingInstructionsViewModelBase CreateViewModel()
        {
            return CreateViewModel<OneButtonPairingInstructionsViewModel>();
        }

        protected override Drawable GetPairingInstructionImage()
        {
            return ResourcesHelper.GetDrawable(Resource.Drawable.PairingMonoMeter, Resources);
        }
    }
}
