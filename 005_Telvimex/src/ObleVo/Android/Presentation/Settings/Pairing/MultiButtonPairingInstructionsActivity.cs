/*
 * Pairing-instructions screen for multi-button meters: it gives the shared instructions base the
 * multi-button view model and the meter image. The base calls both overrides to build the screen.
 */
using Android.App;
using Android.Graphics.Drawables;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing;

namespace Telvimex.ObleVo.Android.Presentation.Settings.Pairing
{
    [Activity]
    public class MultiButtonPairingInstructionsActivity : PairingInstructionsActivityBase
    {
        protected override PairingInstructionsViewModelBase CreateViewModel()
        {
            return CreateViewModel<MultiButtonPairingInstructionsViewModel>();
        }

        protected override Drawable GetPairingInstructionImage()
        {
            return ResourcesHelper.GetDrawable(Resource.Drawable.PairingMMeter, Resources);
        }
    }
}
