// Stand-in for android.os.Environment: the app names it (a using alias) but reads nothing from it.
namespace Android.OS
{
    public static class Environment
    {
    }
}
