/*
 * Loads the stored logbook field order into a list of section view models that the view can
 * rearrange. Saving writes the list's order back and records an analytics event when the saved
 * order differs from the defaults.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class ReorderSettingsViewModel : ViewModelBase
    {
        private readonly IUserSettings _userSettings;
        private readonly UserSettingsDefaults _userSettingsDefaults;
        private readonly IEventTracker _eventTracker;

        public ReorderSettingsViewModel(IUserSettings userSettings, UserSettingsDefaults userSettingsDefaults, IEventTracker eventTracker)
        {
            _userSettings = userSettings;
            _userSettingsDefaults = userSettingsDefaults;
            _eventTracker = eventTracker;
            EntrySections = _userSettings.LogBookEntryFieldOrder.Select(efo => new EntrySectionViewModel(efo)).ToList();
        }

        public List<EntrySectionViewModel> EntrySections { get; private set; }

        public void SaveSectionOrder()
        {
            _userSettings.LogBookEntryFieldOrder = EntrySections.Select(es => es.Type).ToArray();
            TrackEventIfDataOrderIsNonDefault();
        }

        private void TrackEventIfDataOrderIsNonDefault()
        {
            // SequenceEqual compares position by position, so the same fields in another order
            // count as non-default. For example, swapping any two fields triggers the event, while
            // restoring the default order does not.
            if (!_userSettings.LogBookEntryFieldOrder.SequenceEqual(_userSettingsDefaults.LogBookEntryFieldOrder))
            {
                _eventTracker.TrackEvent("settings", "dataOrder", "notDefault", 1);
            }
        }
    }
}
