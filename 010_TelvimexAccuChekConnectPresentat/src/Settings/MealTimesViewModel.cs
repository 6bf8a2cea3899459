/*
 * Exposes the user's breakfast, lunch, dinner and bed times, each read from and written to
 * IUserSettings. A setter skips equal values, stores the new time, logs an analytics event when
 * the time differs from its default, then raises a change notification. The setters accept any
 * time; IsValid is the separate check that the four times are in sequence.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class MealTimesViewModel : ScreenViewModel, ISetMealTimesViewModel
    {
        #region Fields
        private readonly IUserSettings _userSettings;
        private readonly UserSettingsDefaults _userSettingsDefaults;
        private readonly IEventTracker _eventTracker;
        #endregion

        public MealTimesViewModel(
            IUserSettings userSettings, 
            UserSettingsDefaults userSettingsDefaults,
            IEventTracker eventTracker)
        {
            _userSettings = userSettings;
            _userSettingsDefaults = userSettingsDefaults;
            _eventTracker = eventTracker;
        }

        #region Properties

        public Time BreakfastTime
        {
            get { return _userSettings.BreakfastTime; }
            set
            {
                // Returning on an equal time avoids a redundant store, event and notification.
                if (_userSettings.BreakfastTime.Equals(value)) return;
                _userSettings.BreakfastTime = value;
                TrackEventIfChangedToNonDefault(value, _userSettingsDefaults.BreakfastTime, "mealTimeBreakfast");
                RaisePropertyChanged();
            }
        }

        public Time LunchTime
        {
            get { return _userSettings.LunchTime; }
            set
            {
                if (_userSettings.LunchTime.Equals(value)) return;
                _userSettings.LunchTime = value;
                TrackEventIfChangedToNonDefault(value, _userSettingsDefaults.LunchTime, "mealTimeLunch");
                RaisePropertyChanged();
            }
        }

        public Time DinnerTime
        {
            get { return _userSettings.DinnerTime; }
            set
            {
                if (_userSettings.DinnerTime.Equals(value)) return;
                _userSettings.DinnerTime = value;
                TrackEventIfChangedToNonDefault(value, _userSettingsDefaults.DinnerTime, "mealTimeDinner");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Bedtime follows the same pattern as the meal times, with its own default and action
        /// name.
        /// </summary>
        public Time Bedtime
        {
            get { return _userSettings.Bedtime; }
            set
            {
                if (_userSettings.Bedtime.Equals(value)) return;
                _userSettings.Bedtime = value;
                TrackEventIfChangedToNonDefault(value, _userSettingsDefaults.Bedtime, "mealTimeBedtime");
                RaisePropertyChanged();
            }
        }

        #endregion
        /// <summary>
        /// Fires on every change to a non-default time: with a default of 07:00, setting 08:00 logs
        /// an event, setting 09:00 logs another, and going back to 07:00 logs nothing.
        /// </summary>
        private void TrackEventIfChangedToNonDefault(Time newTime, Time defaultTime, string action)
        {
            if (newTime.Equals(defaultTime)) return;

            // settings_<Action> (Action = [mealTimeBreakfast|mealTimeLunch|mealTimeDinner|mealTimeBedtime]) = notDefault
            _eventTracker.TrackEvent(
                "settings",
                action,
                "notDefault",
                1
            );
        }

        /// <summary>
        /// Passes the current stored times in day order, breakfast, lunch, dinner and bedtime, to
        /// MealTimeValidator.
        /// </summary>
        public bool IsValid()
        {
            return MealTimeValidator.AreMealTimesSequential(BreakfastTime, LunchTime, DinnerTime, Bedtime);
        }
    }
}
