/*
 * Durations in milliseconds: one minute is 60000 and ten minutes 600000.
 */
namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public static class MiscConstants
    {
        public const long OneMinuteInMilliseconds = 60 * 1000L;
        public const long TenMinutesInMilliseconds = 10 * OneMinuteInMilliseconds;
    }
}
