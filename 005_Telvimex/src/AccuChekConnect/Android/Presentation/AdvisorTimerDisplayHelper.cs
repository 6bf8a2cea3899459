using System;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Shows the time left on a bolus advice: whole minutes (rounded up) while a minute or more is
    /// left, then seconds.
    /// </summary>
    public static class AdvisorTimerDisplayHelper
    {
        private const long MillisPerSecond = 1000;
        private const long MillisPerMinute = 60 * MillisPerSecond;

        public static void DisplayRemainingTime(long millisUntilFinished, TextView view, string minutesLeftFormat, string secondsLeftFormat)
        {
            var millis = Math.Max(0, millisUntilFinished);
            view.Text = millis >= MillisPerMinute
                ? string.Format(minutesLeftFormat, (millis + MillisPerMinute - 1) / MillisPerMinute)
                : string.Format(secondsLeftFormat, (millis + MillisPerSecond - 1) / MillisPerSecond);
        }

        public static void DisplayFinishedTimer(TextView view, string secondsLeftFormat)
        {
            view.Text = string.Format(secondsLeftFormat, 0);
        }
    }
}
