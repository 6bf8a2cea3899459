/*
 * Reacts to the system locale change broadcast by re-selecting insulins for the new region and
 * publishing LocaleChangedMessage, to which ApplicationProvider responds by rebuilding the thread
 * culture; ApplicationProvider registers this receiver on the application context with the filter
 * below.
 */
using Android.Content;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Persistence;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    public class LocaleChangeReceiver : BroadcastReceiver
    {
        private readonly IUserSettings _userSettings;
        private readonly ITinyMessengerHub _tinyMessengerHub;

        /// <summary>
        /// Each access builds a new filter.
        /// </summary>
        public static IntentFilter IntentFilter
        {
            get
            {
                IntentFilter filter = new IntentFilter();
                filter.AddAction(Intent.ActionLocaleChanged);
                filter.AddCategory(Intent.CategoryDefault);
                return filter;
            }
        }

        public LocaleChangeReceiver(
            IUserSettings userSettings,
            ITinyMessengerHub tinyMessengerHub)
        {
            _userSettings = userSettings;
            _tinyMessengerHub = tinyMessengerHub;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // Insulins are updated before the message goes out.
            _userSettings.SelectInsulinsBasedOnRegionAvailability();
            _tinyMessengerHub.Publish(new LocaleChangedMessage());
        }
    }
}
