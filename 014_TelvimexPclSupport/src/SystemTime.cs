/*
 * Exposes the 24-hour clock setting, time since boot and local wall-clock time, each read through
 * an internal delegate that the static constructor wires to Android and Java APIs. Code in the
 * same assembly can replace a delegate to change what the matching public method returns.
 */
using System;
using Android.Text.Format;
using Android.OS;
using Android.App;
using Java.Util;

namespace Telvimex.PclSupport
{
    public static class SystemTime
    {
        internal static Func<bool> Is24HourFormatFunc;
        internal static Func<long> EllapsedTimeFunc;
        internal static Func<DateTime> NowFunc;

        static SystemTime()
        {
            Is24HourFormatFunc = () => DateFormat.Is24HourFormat(Application.Context);
            // Milliseconds since boot, counting time spent in deep sleep.
            EllapsedTimeFunc = () => SystemClock.ElapsedRealtime();
            NowFunc = () =>
                  {
                      var cal = new GregorianCalendar(Java.Util.TimeZone.Default);
                      // Java months are zero-based, so March comes back as 2 and becomes 3 here.
                      return new DateTime(cal.Get(CalendarField.Year), cal.Get(CalendarField.Month) + 1,
                        cal.Get(CalendarField.DayOfMonth), cal.Get(CalendarField.HourOfDay), cal.Get(CalendarField.Minute),
                        cal.Get(CalendarField.Second), cal.Get(CalendarField.Millisecond), DateTimeKind.Local);
                  };
        }

        public static long EllapsedTime()
        {
            return EllapsedTimeFunc.Invoke();
        }

        public static bool Is24HourFormat()
        {
            return Is24HourFormatFunc.Invoke();
        }

        public static DateTime Now()
        {
            return NowFunc.Invoke();
        }
    }
}
