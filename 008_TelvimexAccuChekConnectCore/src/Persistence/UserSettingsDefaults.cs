/*
 * Supplies default values for user settings. Most are fixed constants; units and the analytics
 * flag come from the injected application configuration, and the two tone URIs come from the
 * ringtone provider. Several defaults are built from the current time. Nothing is cached: every
 * getter computes its value again on each read, so time-based defaults differ between reads and
 * the dependencies are queried every time. The constructor stores both dependencies without
 * checks, so only the properties that use them need non-null arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Presentation;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class UserSettingsDefaults
    {
        /// <summary>
        /// Queried on every read of ThreeDayToneUri and TipToneUri; the default tone is never
        /// cached.
        /// </summary>
        private readonly IRingtoneProvider _ringtoneProvider;
        /// <summary>
        /// Read on every access to the unit and analytics defaults, so a change in the
        /// configuration shows up on the next read.
        /// </summary>
        private readonly IApplicationConfiguration _applicationConfiguration;

        /// <summary>
        /// All the low targets equal the hypo value of 70, while the highs differ: pre-meal 110 is
        /// tighter than the general and post-meal 160.
        /// </summary>
        public decimal BgTargetHypo { get { return 70; } }
        public decimal BgTargetHigh { get { return 160; } }
        public decimal BgTargetLow { get { return 70; } }
        public decimal BgTargetPreLow { get { return 70; } }
        public decimal BgTargetPreHigh { get { return 110; } }
        public decimal BgTargetPostLow { get { return 70; } }
        public decimal BgTargetPostHigh { get { return 160; } }
        public double BolusIncrement { get { return 1.0; } }

        /// <summary>
        /// Each unit default dereferences DefaultUnits at call time, so a null DefaultUnits throws
        /// here rather than at construction.
        /// </summary>
        public BloodGlucoseUnit BgUnit { get { return _applicationConfiguration.DefaultUnits.Bg; } }
        public BloodPressureUnit BloodPressureUnitSetting { get { return _applicationConfiguration.DefaultUnits.Bp; } }
        public CalorieUnit CalorieUnitSetting { get { return _applicationConfiguration.DefaultUnits.Meal; } }
        public CarbUnit CarbUnitSetting { get { return _applicationConfiguration.DefaultUnits.Carb; } }
        public WeightUnit WeightUnitSetting { get { return _applicationConfiguration.DefaultUnits.Weight; } }
        public MealInfo DefaultMealInfo { get { return MealInfo.MealSize; } }

        public Time BreakfastTime { get { return new Time(7, 0); } }
        public Time LunchTime { get { return new Time(12, 0); } }
        public Time DinnerTime { get { return new Time(19, 0); } }
        public Time Bedtime { get { return new Time(23, 0); } }

        public bool ThreeDayRangesEnabled { get { return false; } }
        public int ThreeDayToastCount { get { return 0; } }
        public bool ThreeDayVibrateEnabled { get { return false; } }
        public bool ThreeDaySnoozeEnabled { get { return false; } }

        public bool TipVibrateEnabled { get { return false; } }
        public bool TipSnoozeEnabled { get { return false; } }

        /// <summary>
        /// Profile fields default to null rather than an empty string, so callers must handle null.
        /// </summary>
        public string FirstName { get { return null; } }
        public string LastName { get { return null; } }
        public string Email { get { return null; } }
        public DateTimeWrapper DateOfBirth { get { return null; } }
        public bool HcpCodeValidated { get { return false; } }

        public bool AnalyticsEnabled { get { return _applicationConfiguration.DefaultAnalyticsStatus; } }
        public bool FmdbaHcpCodeValidated { get { return false; } }
        public bool UseFixedMealAdvisor { get { return false; } }
        public bool FromHomeAdvisorClick { get { return false; } }
        public bool FromAdvisorSettingsAdvisorClick { get { return false; } }
        public bool RegistrationNotificationSent { get { return false; } }
        public bool SendPhotoFromWifiOnly { get { return false; } }
        public bool AssociationStatus { get { return false; } }
        public bool ServicesSticky { get { return true; } }
        public bool SmsDataSharingDemographicsEnabled { get { return false; } }
        public bool SmsDataSharingEnabled { get { return false; } }

        /// <summary>
        /// Each range bound reads DateTimeWrapper.Now separately, so a start read before its end
        /// can be a moment earlier, and a range built from the two is not always zero-length.
        /// </summary>
        public DateTimeWrapper CustomBgTrendStart { get { return DateTimeWrapper.Now; } }
        public DateTimeWrapper CustomBgTrendEnd { get { return DateTimeWrapper.Now; } }
        public DateTimeWrapper DiaryStartDate { get { return DateTimeWrapper.Now; } }
        public DateTimeWrapper DiaryEndDate { get { return DateTimeWrapper.Now; } }
        public DateTimeWrapper SwipedZoomedBgTrendStart { get { return DateTimeWrapper.Now; } }
        public DateTimeWrapper SwipedZoomedBgTrendEnd { get { return DateTimeWrapper.Now; } }
        public int NextNotificationId { get { return 0; } }

        public StructuredTestReminderType ThreeDayReminderSetting { get { return StructuredTestReminderType.All; } }
        public StructuredTestEventType TipEventType { get { return StructuredTestEventType.MEAL; } }
        /// <summary>
        /// Takes the first of the ordered display strings, so the default follows that ordering;
        /// First() throws if the sequence is empty.
        /// </summary>
        public string TipEventSubtype { get { return TipEventMealSubtypeDisplayChoices.GetOrderedDisplayStrings().First(); } }
        public TrendDateRange TrendDateRangeSelection { get { return TrendDateRange.ThreeDays; } }
        public DiaryDateRange DiaryDateRangeSelection { get { return DiaryDateRange.Last30Days; } }
        public string EncrypterBaseSeed { get { return null; } }
        public StructuredTestReminderType TipEventReminderType { get { return StructuredTestReminderType.All; } }

        public DateTimeWrapper ThreeDayStartTime { get { return null; } }

        public DateTimeWrapper AdvisorLastEnabled { get { return null; } }
        public DateTimeWrapper AdvisorLastDisabled { get { return null; } }
        public bool IsChangingAdvisorType { get { return false; } }
        public string MeterDeltas { get { return null; } }
        public string Reminders { get { return null; } }
        /// <summary>
        /// GetDefault() runs on each read, and a null result from the provider throws when ToneUri
        /// is accessed.
        /// </summary>
        public Uri ThreeDayToneUri { get { return _ringtoneProvider.GetDefault ().ToneUri; } }
        public Uri TipToneUri { get { return _ringtoneProvider.GetDefault ().ToneUri; } }
        public string LastPictureUri { get { return null; } }
        /// <summary>
        /// Uses -1, unlike the other numeric defaults, while the matching average starts at 0.0m.
        /// </summary>
        public int LastCalc7DayAvgDate { get { return -1; } }
        public decimal LastCalc7DayAvg { get { return 0.0m; } }
        /// <summary>
        /// Exercise and insulin tip times take the clock time at the moment of reading, whereas
        /// TipEventTime is the fixed breakfast time.
        /// </summary>
        public Time TipExerciseEventTime { get { return Time.FromDateTimeWrapper(DateTimeWrapper.Now); } }
        public Time TipInsulinEventTime { get { return Time.FromDateTimeWrapper(DateTimeWrapper.Now); } }
        /// <summary>
        /// Delegates to BreakfastTime, so it yields 7:00 and follows any change to that default.
        /// </summary>
        public Time TipEventTime { get { return BreakfastTime; } }
        public string TimeKeeperGmt { get { return null; } }
        public string TimeKeeperEt { get { return null; } }
        public string TimeKeeperKey { get { return null; } }
        public string Recipient { get { return null; } }
        public int InsulinSlot1 { get { return 2002; } }
        public int InsulinSlot2 { get { return 4003; } }
        public int InsulinSlot3 { get { return 0; } }
        public string UrlAc360Website { get { return @"https://www.portal.example/web/faces/guest"; } }
        public string UrlCreateANewAccount { get { return @"https://www.portal.example/web/faces/guest/registration"; } }
        public string UrlForgotPassword { get { return @"https://www.portal.example/web/faces/guest"; } }
        public string AppDeviceOId { get { return null; } }
        public string AppInstallUniqueId { get { return null; } }
        public DateTimeWrapper FirstLaunchDate { get { return null; } }

        /// <summary>
        /// The low tip threshold of 70 equals BgTargetLow. The high threshold of 140 lies between
        /// the pre-meal high of 110 and the general high of 160.
        /// </summary>
        public decimal LowBgTipBgThreshold { get { return 70; } }
        public decimal HighBgTipBgThreshold { get { return 140; } }
        /// <summary>
        /// Exercise and high-BG tips last one hour, low-BG tips 15 minutes, and insulin tips 12
        /// hours.
        /// </summary>
        public TimeSpan TipExerciseEventDuration { get { return TimeSpan.FromHours(1); } }
        public TimeSpan TipHighBgEventDuration { get { return TimeSpan.FromHours(1); } }
        public TimeSpan TipLowBgEventDuration { get { return TimeSpan.FromMinutes(15); } }
        public TimeSpan TipInsulinEventDuration { get { return TimeSpan.FromHours(12); } }

        public PictureUploadSettings DefaultPictureUploadMethod { get { return PictureUploadSettings.UploadOnWifiOnly; } }

        public IEnumerable<LogBookEntryField> LogBookEntryFieldOrder
        {
            get
            {
                // A new array is returned on each read, so a caller that casts and modifies it
                // changes only its own copy of the default sequence of ten fields.
                return new[]
                {
                    LogBookEntryField.MealInfo,
                    LogBookEntryField.Insulin,
                    LogBookEntryField.Exercise,
                    LogBookEntryField.HealthState,
                    LogBookEntryField.EnergyLevel,
                    LogBookEntryField.Medication,
                    LogBookEntryField.BloodPressure,
                    LogBookEntryField.Weight,
                    LogBookEntryField.Notes,
                    LogBookEntryField.Picture
                };
            }
        }

        /// <summary>
        /// Both dependencies are stored unchecked. Only the tone, unit and analytics properties
        /// dereference them, so a null argument fails there and not here.
        /// </summary>
        public UserSettingsDefaults (IRingtoneProvider ringtoneProvider, IApplicationConfiguration applicationConfiguration)
        {
            _ringtoneProvider = ringtoneProvider;
            _applicationConfiguration = applicationConfiguration;
        }
    }
}
