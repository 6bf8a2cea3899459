/*
 * Forwards system clock and time zone change broadcasts to the time keeper; ApplicationProvider
 * registers this receiver on the application context with the filter below.
 */
using Android.Content;
using Telvimex.AccuChekConnect.Core.Utilities.Time;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    public class TimeChangedReceiver : BroadcastReceiver
    {
        private readonly ITimeKeeper _timeKeeper;

        public static IntentFilter IntentFilter
        {
            get
            {
                IntentFilter filter = new IntentFilter();
                filter.AddAction(Intent.ActionTimeChanged);
                filter.AddAction(Intent.ActionTimezoneChanged);
                filter.AddCategory(Intent.CategoryDefault);
                return filter;
            }
        }

        public TimeChangedReceiver(
            ITimeKeeper timeKeeper)
        {
            _timeKeeper = timeKeeper;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // Both actions lead to the same call, so the time keeper is not told which of the two
            // changed.
            _timeKeeper.PhoneTimeChanged();
        }
    }
}
