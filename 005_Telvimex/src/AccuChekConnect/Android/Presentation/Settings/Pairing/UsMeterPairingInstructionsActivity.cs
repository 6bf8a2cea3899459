/*
 * Instructions screen for pairing a US meter: it uses UsMeterPairingInstructionsViewModel and
 * shows the LocateSerialNo drawable in the shared instructions layout.
 */
using Android.App;
using Android.Graphics.Drawables;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing
{
    [Activity]
    public class UsMeterPairingInstructionsActivity : PairingInstructionsActivityBase
    {
        protected override PairingInstructionsViewModelBase CreateViewModel() => CreateViewModel<UsMeterPairingInstructionsViewModel>();
        /// <summary>
        /// Loaded through ResourcesHelper with this activity's Resources.
        /// </summary>
        protected override Drawable GetPairingInstructionImage() => ResourcesHelper.GetDrawable(Resource.Drawable.LocateSerialNo, Resources);
    }
}
