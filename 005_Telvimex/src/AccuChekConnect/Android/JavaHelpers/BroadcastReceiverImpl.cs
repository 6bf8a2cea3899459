/*
 * Wraps a delegate as an Android broadcast receiver: New builds it around the action, and each
 * received broadcast is passed straight to that action with its context and intent.
 */
using System;
using Android.Content;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers
{
    /// <summary>
    /// Broadcast receiver that calls the given action with each broadcast it receives.
    /// </summary>
    public class BroadcastReceiverImpl : BroadcastReceiver
    {
        private readonly Action<Context, Intent> _onReceive;

        public static BroadcastReceiverImpl New(Action<Context, Intent> onReceive)
        {
            return new BroadcastReceiverImpl(onReceive);
        }

        /// <summary>
        /// Private, so instances are made only through New.
        /// </summary>
        private BroadcastReceiverImpl(Action<Context, Intent> onReceive)
        {
            _onReceive = onReceive;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            _onReceive(context, intent);
        }
    }
}
