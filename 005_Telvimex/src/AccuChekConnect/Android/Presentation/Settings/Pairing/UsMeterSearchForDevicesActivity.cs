/*
 * Device search screen for a US meter. It plugs UsMeterSearchingForDevicesViewModel, the
 * SearchingConnectMeter image and a 25 dp bottom spacing into SearchingForDevicesActivityBase.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing
{
    /// <summary>
    /// Orientation, screen-size and keyboard-visibility changes are handled without recreating the
    /// activity, so a search that is already running and the list it has built are kept.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class UsMeterSearchForDevicesActivity : SearchingForDevicesActivityBase
    {
        public override string AnalyticsScreenName => "Meter Pair Guide Me Enter PIN";

        protected override SearchingForDevicesViewModelBase CreateViewModel() => CreateViewModel<UsMeterSearchingForDevicesViewModel>();

        protected override Drawable GetMeterImage() => ResourcesHelper.GetDrawable(Resource.Drawable.SearchingConnectMeter, Resources);

        protected override int GetImageBottomMarginInDp()
        {
            // Returned in dp; the base class converts it to pixels with the screen density and
            // uses it as the bottom padding of the meter image.
            return 25;
        }
    }
}
