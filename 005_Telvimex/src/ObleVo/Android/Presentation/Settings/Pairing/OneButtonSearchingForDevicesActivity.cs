/*
 * Device-search screen for one-button meters. Like the multi-button variant, it handles rotation
 * and screen-size changes without being recreated. It differs in its analytics name, its waiting
 * image and its image margin.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing;

namespace Telvimex.ObleVo.Android.Presentation.Settings.Pairing
{
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden, Exported = false)]
    public class OneButtonSearchingForDevicesActivity : SearchingForDevicesActivityBase
    {
        public override string AnalyticsScreenName => "Meter Pair 1-Button Enter PIN";

        protected override SearchingForDevicesViewModelBase CreateViewModel()
        {
            return CreateViewModel<OneButtonSearchingForDevicesViewModel>();
        }

        protected override Drawable GetMeterImage()
        {
            return ResourcesHelper.GetDrawable(Resource.Drawable.PairingWaitMono, Resources);
        }

        protected override int GetImageBottomMarginInDp()
        {
            // Bottom margin in dp under the meter image; the multi-button search screen returns 0.
            return 25;
        }
    }
}
