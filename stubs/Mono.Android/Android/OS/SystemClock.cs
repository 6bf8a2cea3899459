// Stand-in for android.os.SystemClock: milliseconds since the machine booted.
namespace Android.OS
{
    public static class SystemClock
    {
        public static long ElapsedRealtime()
        {
            return System.Environment.TickCount64;
        }

        public static long UptimeMillis()
        {
            return System.Environment.TickCount64;
        }
    }
}
