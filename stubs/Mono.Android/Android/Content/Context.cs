// Stand-in for android.content.Context: the app's environment on the stand-in host.
namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
    }
}
