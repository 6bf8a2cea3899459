// Stand-in for android.os.IBinder: the handle a bound service returns (no service is bound on the stand-in host).
namespace Android.OS
{
    public interface IBinder
    {
    }
}
