/*
 * Presents the newest log book entry that is not in the future on the home screen and keeps its
 * "minutes ago" and advice countdown live. LoadMostRecentEntry resets the state, fetches the
 * entry, picks which fields to show, and may start a timer. The timer callback works out fresh
 * values and hands the property writes to the main dispatcher. StopTimers or Dispose must be
 * called to release the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Timer = Telvimex.AccuChekConnect.Core.Utilities.Timer;

namespace Telvimex.AccuChekConnect.Presentation.Main
{
    public class RecentLogBookEntryViewModel : ViewModelBase
    {
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IUserSettings _userSettings;
        private readonly IBgRangeCalculator _rangeCalculator;
        private readonly IHomeNavigator _navigator;
        private readonly IMainDispatcher _dispatcher;
        private Timer _minutesAgoTimer;
        private const int NumberOfFieldsToDisplay = 2;
        private bool _withinNowTimeFrame;
        private int _numberOfMinutesAgo;
        private TimeSpan _recommendationTimeRemaining = TimeSpan.Zero;
        private bool _isAdvisorEnabled;
        private readonly IRecommendationStatusHelper _recommendationStatusHelper;

        public LogBookEntry Entry { get; private set; }

        public bool HasEntry => Entry != null;

        /// <summary>
        /// FromMeter is checked before MeterReading, so manual entries never touch the meter
        /// reading.
        /// </summary>
        public bool IsHiOrLoMeterReading => HasEntry && Entry.FromMeter && Entry.MeterReading.HasHiOrLoFlag;

        public bool IsHiMeterReading => IsHiOrLoMeterReading && Entry.MeterReading.MeterFlagHI;

        public bool WithinNowTimeFrame
        {
            get { return _withinNowTimeFrame; }
            private set { RaiseAndSetIfChanged(ref _withinNowTimeFrame, value); }
        }

        public int NumberOfMinutesAgo
        {
            get { return _numberOfMinutesAgo; }
            private set { RaiseAndSetIfChanged(ref _numberOfMinutesAgo, value); }
        }

        public bool IsAdvisorEnabled
        {
            get { return _isAdvisorEnabled; }
            private set { RaiseAndSetIfChanged(ref _isAdvisorEnabled, value); }
        }

        public IEnumerable<LogBookEntryField> FieldsToDisplay { get; private set; }

        public TimeSpan RecommendationTimeRemaining
        {
            get { return _recommendationTimeRemaining; }
            // Negative values are clamped to zero. Zero-crossing is measured against the old value
            // before the write, so HasRecommendationTimeRemaining is raised only when it actually
            // flips. For example, going from 3 seconds to minus 1 second stores zero and raises
            // both properties.
            private set
            {
                var newValue = value > TimeSpan.Zero ? value : TimeSpan.Zero;
                var zeroBoundaryCrossed = HasRecommendationTimeRemaining && newValue == TimeSpan.Zero
                                          || !HasRecommendationTimeRemaining && newValue > TimeSpan.Zero;
                RaiseAndSetIfChanged(ref _recommendationTimeRemaining, newValue);
                if (zeroBoundaryCrossed)
                    RaisePropertyChanged(nameof(HasRecommendationTimeRemaining));
            }
        }

        public bool HasRecommendationTimeRemaining => RecommendationTimeRemaining > TimeSpan.Zero;

        public ICommand EditEntryCommand { get; private set; }
        
        public ICommand ShowMealPhotosCommand { get; private set; }

        public RecentLogBookEntryViewModel(ILogBookEntryRepository logBookEntryRepository, 
            IUserSettings userSettings, 
            IBgRangeCalculator rangeCalculator,
            IHomeNavigator homeNavigator, 
            IMainDispatcher dispatcher,
            IRecommendationStatusHelper recommendationStatusHelper)
        {
            _logBookEntryRepository = logBookEntryRepository;
            _userSettings = userSettings;
            _rangeCalculator = rangeCalculator;
            _navigator = homeNavigator;
            _dispatcher = dispatcher;
            _recommendationStatusHelper = recommendationStatusHelper;
            EditEntryCommand = new DelegateCommand(() => _navigator.ShowEditEntry(Entry), () => HasEntry);
            ShowMealPhotosCommand = new DelegateCommand(ShowMealPhotos);
        }

        /// <summary>
        /// Bindings are cleared and any running timer is stopped first, so repeated loads do not
        /// stack bindings or timers. The backing fields are reset directly, without notifications,
        /// because RaiseAllPropertiesChanged at the end announces everything at once.
        /// </summary>
        public void LoadMostRecentEntry(TimeSpan updateMinutesPeriod)
        {
            Bindings.Clear();
            StopTimer();
            _withinNowTimeFrame = false;
            _recommendationTimeRemaining = TimeSpan.Zero;
            Entry = _logBookEntryRepository.GetLatestEntryNotInFuture();
            if (Entry != null)
            {
                UpdateNowTimeFrameInfo(updateMinutesPeriod);
                FieldsToDisplay = GetFieldsToDisplay();
            }
            else
            {
                WithinNowTimeFrame = false;
                FieldsToDisplay = Enumerable.Empty<LogBookEntryField>();
            }

            Bindings.OneWayBind(_userSettings, settings => settings.AdvisorEnabled,
                isEnabled => IsAdvisorEnabled = isEnabled);

            RaiseAllPropertiesChanged();
        }

        public BgRange CalculateBgRange()
        {
            return _rangeCalculator.CalculateRange(Entry);
        }

        /// <summary>
        /// With advice time left, the timer ticks at most once a second so the countdown stays
        /// smooth. A half-second period stays at half a second, and a one-minute period becomes one
        /// second. An unverified recent reading ticks at the caller's period. Otherwise no timer
        /// runs.
        /// </summary>
        private void UpdateNowTimeFrameInfo(TimeSpan updateMinutesPeriod)
        {
            WithinNowTimeFrame = IsUnverifiedMeterReading(Entry) && IsWithinNowTimeFrame(Entry);
            RecommendationTimeRemaining = _userSettings.AdvisorEnabled &&
                                          _recommendationStatusHelper.IsEntryForRecommendation(Entry)
                ? _recommendationStatusHelper.CalculateRemainingAdviceTime(Entry)
                : TimeSpan.Zero;
            if (HasRecommendationTimeRemaining)
            {
                StartTimer(updateMinutesPeriod.TotalSeconds < 1
                    ? updateMinutesPeriod
                    : TimeSpan.FromSeconds(1));
            }
            else if (WithinNowTimeFrame)
            {
                StartTimer(updateMinutesPeriod);
            }
        }

        private static bool IsUnverifiedMeterReading(LogBookEntry entry) =>
            entry.FromMeter && !entry.Verified && (entry.BgValue.HasBgValue || entry.MeterReading.HasHiOrLoFlag);

        /// <summary>
        /// True when the entry is newer than now minus the helper's advice validity span.
        /// </summary>
        private bool IsWithinNowTimeFrame(LogBookEntry entry) =>
            entry.Timestamp.After(DateTimeWrapper.Now.Subtract(_recommendationStatusHelper.MinutesInPastAdviceIsValid));

        /// <summary>
        /// The old timer is disposed before a new one replaces it, so only one runs at a time. The
        /// immediate call fills in the values without waiting for the first tick.
        /// </summary>
        private void StartTimer(TimeSpan timerPeriod)
        {
            _minutesAgoTimer.SafeDispose();
            _minutesAgoTimer = new Timer(delegate { UpdateRemainingTime(); }, null, timerPeriod, timerPeriod);
            UpdateRemainingTime();
        }

        private void StopTimer()
        {
            _minutesAgoTimer.SafeDispose();
            _minutesAgoTimer = null;
        }

        /// <summary>
        /// Runs on the timer's callback. Values are computed there, and only the property writes go
        /// through the main dispatcher. The minutes shown never drop below 1. The countdown is only
        /// refreshed while it is still above zero, so once it reaches zero it stays there until the
        /// next load.
        /// </summary>
        private void UpdateRemainingTime()
        {
            var timeDifference = TimeSpan.FromMilliseconds(
                DateTimeWrapper.Now.TimeInMillisSinceJan1970 - Entry.Timestamp.TimeInMillisSinceJan1970);
            var numberOfMinutes = Math.Max(1, timeDifference.Minutes);
            var isInTimeFrame = IsUnverifiedMeterReading(Entry) && IsWithinNowTimeFrame(Entry);
            var timeRemaining = _recommendationStatusHelper.CalculateRemainingAdviceTime(Entry);
            _dispatcher.Invoke(delegate
            {
                NumberOfMinutesAgo = numberOfMinutes;
                WithinNowTimeFrame = isInTimeFrame;
                if (HasRecommendationTimeRemaining)
                    RecommendationTimeRemaining = timeRemaining;
            });
        }

        private void ShowMealPhotos()
        {
            var mealPictures = Entry.GetPicturesOfType(Picture.PictureType.Meal);
            var mealPicturesPaths = mealPictures.Select(picture => picture.PicturePath);
            _navigator.ShowPictureGallery(mealPicturesPaths);
        }

        private IEnumerable<LogBookEntryField> GetFieldsToDisplay()
        {
            if (_userSettings.AdvisorEnabled)
                return GetAdvisorFieldsToDisplay();

            return GetFieldsToDisplayBasedOnUserSettings();
        }

        /// <summary>
        /// Used when the advisor is on. It lists the meal for fixed meals or positive carb amounts,
        /// and insulin when a dose is present.
        /// </summary>
        private IEnumerable<LogBookEntryField> GetAdvisorFieldsToDisplay()
        {
            if (Entry.Meal.IsFixedMeal)
                yield return LogBookEntryField.Meal;
            if (Entry.Meal.IsCarb && Entry.Meal.CarbAmount.ValueInGram() > decimal.Zero)
                yield return LogBookEntryField.Meal;
            if (Entry.Insulin != InsulinDose.Empty)
                yield return LogBookEntryField.Insulin;
        }

        /// <summary>
        /// BgValue and Interactions are removed first. The two-field cap is applied before the
        /// emptiness filter, so if either of the first two fields is empty, fewer than two fields
        /// are shown.
        /// </summary>
        private IEnumerable<LogBookEntryField> GetFieldsToDisplayBasedOnUserSettings()
        {
            return _userSettings.LogBookEntryFieldOrder
                .Except(new[] { LogBookEntryField.BgValue, LogBookEntryField.Interactions })
                .Take(NumberOfFieldsToDisplay)
                .Where(IsFieldValidForDisplay);
        }

        /// <summary>
        /// Decides whether the entry has data worth showing for a field. Any value outside the
        /// listed fields throws.
        /// </summary>
        private bool IsFieldValidForDisplay(LogBookEntryField field)
        {
            switch (field)
            {
                case LogBookEntryField.BgValue:
                    return false;
                case LogBookEntryField.Meal:
                    var meal = Entry.Meal;
                    return meal.Size != MealSize.None
                           || meal.IsCalorie
                           || meal.IsCarb
                           || meal.IsFixedMeal;
                case LogBookEntryField.Insulin:
                    return Entry.Insulin != InsulinDose.Empty;
                case LogBookEntryField.Exercise:
                    return Entry.Exercise != null;
                case LogBookEntryField.HealthState:
                    return Entry.HealthEvents.Any();
                case LogBookEntryField.EnergyLevel:
                    return Entry.EnergyLevelType != EnergyLevelType.None;
                case LogBookEntryField.Medication:
                    return Entry.Medications.Any();
                case LogBookEntryField.BloodPressure:
                    return Entry.BloodPressure != null;
                case LogBookEntryField.Weight:
                    return Entry.Weight != null;
                case LogBookEntryField.Notes:
                    return Entry.Notes.Any();
                case LogBookEntryField.Interactions:
                    return false;
                default:
                    string message = "Unknown log book entry field: " + field;
                    throw new ArgumentOutOfRangeException(nameof(field), message);
            }
        }

        public void StopTimers()
        {
            StopTimer();
        }

        /// <summary>
        /// Stops the timer after base disposal so no callback keeps updating a disposed view model.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            StopTimer();
        }
    }
}
