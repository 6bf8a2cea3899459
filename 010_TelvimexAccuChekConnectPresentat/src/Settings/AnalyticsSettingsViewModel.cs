/*
 * Backs a settings screen where the user switches analytics tracking on and off. The on/off value
 * is not kept here. IsAnalyticsEnabled reads and writes straight through to IUserSettings, so the
 * screen and the stored setting cannot drift apart. ToggleAnalyticsCommand flips the setting and
 * records the change with IEventTracker. The screen also gets a menu with three entries from the
 * injected factory.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class AnalyticsSettingsViewModel : ScreenViewModel
    {
        private readonly IUserSettings _userSettings;
        private readonly IEventTracker _tracker;

        public MenuViewModel MenuViewModel { get; }

        public ICommand ToggleAnalyticsCommand { get; }

        public bool IsAnalyticsEnabled
        {
            get { return _userSettings.AnalyticsEnabled; }
            private set
            {
                // Writing only on a real change avoids a redundant settings write and a spurious
                // PropertyChanged notification.
                if (_userSettings.AnalyticsEnabled != value)
                {
                    _userSettings.AnalyticsEnabled = value;
                    RaisePropertyChanged(nameof(IsAnalyticsEnabled));
                }
            }
        }

        public AnalyticsSettingsViewModel(IMenuViewModelFactory menuViewModelFactory, IUserSettings userSettings, IEventTracker tracker)
        {
            _userSettings = userSettings;
            _tracker = tracker;
            
            MenuViewModel = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);

            // This assigns the value just read, so the setter's guard makes it a no-op and no
            // notification is raised.
            IsAnalyticsEnabled = userSettings.AnalyticsEnabled;

            ToggleAnalyticsCommand = new DelegateCommand(ToggleAnalytics);
        }

        private void ToggleAnalytics()
        {
            // The two branches are ordered so the tracking event is sent while the setting still
            // reads enabled. When disabling, the event goes before the change; when enabling, it
            // goes after.
            if (IsAnalyticsEnabled)
            {
                _tracker.TrackEvent("settings", "analytics", "disabled", 1);
                IsAnalyticsEnabled = false;
            }
            else
            {
                IsAnalyticsEnabled = true;
                _tracker.TrackEvent("settings", "analytics", "enabled", 1);
            }
        }
    }
}
