/*
 * Extension forwarding to string.ToUpper(CultureInfo); inside it that call binds to the instance
 * method, so it does not recurse.
 */
using System;
using System.Globalization;

namespace Telvimex.PclSupport
{
    public static class StringExt
    {
        public static string ToUpper(this string value, CultureInfo cultureInfo)
        {
            return value.ToUpper(cultureInfo);
        }
    }
}
