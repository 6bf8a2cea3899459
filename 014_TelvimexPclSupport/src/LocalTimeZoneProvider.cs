/*
 * Supplies the device's time zone ID through a replaceable delegate, which the static constructor
 * points at Java's default TimeZone, plus a fixed "GMT" identifier.
 */
using System;
using Java.Util;

namespace Telvimex.PclSupport
{
    public static class LocalTimeZoneProvider
    {
        internal static Func<string> LocalTimeZoneIdFunc;

        static LocalTimeZoneProvider()
        {
            LocalTimeZoneIdFunc = () => Java.Util.TimeZone.Default.ID;
        }

        public static string GetLocalTimeZoneId()
        {
            return LocalTimeZoneIdFunc.Invoke();
        }

        public static TimeZoneId GetGmtTimeZoneId()
        {
            return new TimeZoneId("GMT");
        }
    }
}
