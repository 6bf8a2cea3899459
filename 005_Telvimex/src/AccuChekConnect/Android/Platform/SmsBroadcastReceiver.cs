/*
 * Manifest-registered broadcast receiver that only logs a fixed message each time it receives a
 * broadcast.
 */
using Android.Content;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    [BroadcastReceiver]
    public class SmsBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            Logger.Log<SmsBroadcastReceiver>("SMS was sent");
        }
    }
}
