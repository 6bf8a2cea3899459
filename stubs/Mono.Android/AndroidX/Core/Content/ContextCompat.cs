// Stand-in for androidx.core.content.ContextCompat: hands on to the Context calls.
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public const int ReceiverExported = 2;
        public const int ReceiverNotExported = 4;

        /// <summary>
        /// Flags go unchecked here; AndroidX requires exactly one of the two export flags.
        /// </summary>
        public static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter, int flags)
        {
            return context.RegisterReceiver(receiver, filter, (ReceiverFlags)flags);
        }

        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return context.CheckSelfPermission(permission);
        }
    }
}
