// Stand-in for android.content.BroadcastReceiver: receives the broadcasts its filter matches, on the UI thread.
namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}
