/*
 * Device-search screen for multi-button meters: it supplies the shared search base with a view
 * model, a waiting image and an image margin. The ConfigurationChanges flags make Android hand
 * rotation and screen-size changes to the activity instead of recreating it.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing;

namespace Telvimex.ObleVo.Android.Presentation.Settings.Pairing
{
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden, Exported = false)]
    public class MultiButtonSearchingForDevicesActivity : SearchingForDevicesActivityBase
    {
        protected override SearchingForDevicesViewModelBase CreateViewModel()
        {
            return CreateViewModel<MultiButtonSearchingForDevicesViewModel>();
        }

        protected override Drawable GetMeterImage()
        {
            return ResourcesHelper.GetDrawable(Resource.Drawable.PairingWaitMBtn, Resources);
        }

        protected override int GetImageBottomMarginInDp()
        {
            // No space below the meter image here; the one-button search screen uses 25 dp.
            return 0;
        }
    }
}
