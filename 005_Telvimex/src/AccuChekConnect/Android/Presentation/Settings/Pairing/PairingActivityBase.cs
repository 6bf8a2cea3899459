/*
 * Base for the pairing screens that lets an outcome at the end of the flow close every screen in
 * between. A child started with request code FinishedPairFlow that returns Ok or RetryResult makes
 * the parent set the same result and finish. The parent's own parent then repeats this, one screen
 * at a time.
 */
using Android.App;
using Android.Content;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing
{
    public abstract class PairingActivityBase : ActivityBase
    {
        public const int FinishedPairFlow = 99;
        public const string FinishPairFlowFunction = "FinishPairFlow";
        public const string RetryPairingFunction = "RetryPairing";

        /// <summary>
        /// Custom result code kept apart from Result.Ok; it signals that the user asked to retry
        /// pairing.
        /// </summary>
        public const Result RetryResult = (Result) 2;

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == FinishedPairFlow && resultCode == Result.Ok)
            {
                FinishPairFlow();
            }
            else if (requestCode == FinishedPairFlow && resultCode == RetryResult)
            {
                RetryPairing();
            }

            // The base handler is called for every request, including the two cases handled above.
            base.OnActivityResult(requestCode, resultCode, data);
        }

        public virtual void FinishPairFlow()
        {
            SetResult(Result.Ok);
            Finish();
        }

        public virtual void RetryPairing()
        {
            SetResult(RetryResult);
            Finish();
        }
    }
}
