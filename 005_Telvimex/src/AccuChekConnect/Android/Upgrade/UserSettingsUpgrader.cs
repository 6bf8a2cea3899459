/*
 * Moves user preferences from an Android ISharedPreferences store into IUserSettings and
 * IApplicationMetadata during an upgrade, or resets those same targets to UserSettingsDefaults.
 * UpgradeUserSettings reads each key through small helpers that call a setter only when the key is
 * present, so a missing key leaves the current value as it is. GetBg is the exception: it always
 * assigns, using a default when the key is missing. Encrypted names and recipients, the date of
 * birth and the numbered recipient and field-order keys go through the Deserializer and conversion
 * extensions before they are assigned. DeleteCongoUserSettings reads no preferences; it writes
 * defaults directly and clears some raw keys in IUserSettingsStorage by storing null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Database;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Java.Util;


namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    /// <summary>
    /// Carries the older app version's stored preferences over to the new settings, or resets
    /// the new settings to their defaults. The key constants below are the older version's
    /// preference names.
    /// </summary>
    public static class UserSettingsUpgrader
    {
        /// <summary>
        /// The only public constant here; it names the preference store itself, while the constants
        /// below are key names inside that store and stay private.
        /// </summary>
        public const string SharedPreferenceKey = "Amazon_Settings";
        /// <summary>
        /// Contains and the typed getters match key strings exactly, so a changed spelling or case
        /// makes that setting look absent and quietly keeps the current value.
        /// </summary>
        private const string ThreeDayGraphToastCount = "three_day_graph_toast_count";
        private const string ThreeDayNextTestDate = "three_day_next_test_date";
        private const string BgUnitOfMeasure = "bg_unit_of_measure";
        private const string CarbUnitOfMeasure = "carb_unit_of_measure";
        private const string CalorieUnitOfMeasure = "calorie_unit_of_measure";
        private const string WeightUnitOfMeasure = "weight_unit_of_measure";
        private const string BloodPressureUnitOfMeasure = "blood_pressure_unit_of_measure";
        private const string BgTargetHigh = "bg_target_high";
        private const string BgTargetLow = "bg_target_low";
        private const string BgTargetHypo = "bg_target_hypo";
        private const string BgTargetPreLow = "bg_target_pre_low";
        private const string BgTargetPreHigh = "bg_target_pre_high";
        private const string BgTargetPostLow = "bg_target_post_low";
        private const string BgTargetPostHigh = "bg_target_post_high";
        private const string BgTargetThreeDayRange = "bg_target_three_day_range";
        private const string BreakfastTimeHours = "breakfast_time_hours";
        private const string BreakfastTimeMins = "breakfast_time_mins";
        private const string LunchTimeHours = "lunch_time_hours";
        private const string LunchTimeMins = "lunch_time_mins";
        private const string DinnerTimeHours = "dinner_time_hours";
        private const string DinnerTimeMins = "dinner_time_mins";
        private const string BedTimeHours = "bed_time_hours";
        private const string BedTimeMins = "bed_time_mins";
        private const string TipSnoozeEnabled = "tip_snooze_enabled";
        private const string TipVibrateEnabled = "tip_vibrate_enabled";
        private const string TipEventType = "tip_event_type";
        private const string TipEventSubtype = "tip_event_subtype";
        private const string TipExerciseEventTime = "tip_exercise_event_time";
        private const string TipInsulinEventTime = "tip_insulin_event_time";
        private const string TipEventTime = "tip_event_time";
        private const string TrendDateRangeSelection = "trend_date_range_selection";
        private const string ThreeDayReminderSetting = "three_day_reminder_setting";
        private const string ThreeDayVibrateEnabled = "three_day_reminder_vibrate_enable";
        private const string ThreeDaySnoozeEnabled = "three_day_reminder_snooze_enable";
        private const string InsulinIdSlot1 = "insulin_id_slot_1";
        private const string InsulinIdSlot2 = "insulin_id_slot_2";
        private const string InsulinIdSlot3 = "insulin_id_slot_3";
        private const string DataSharingRecipientPrefix = "data_sharing_recipient_";
        private const string ReorderPrefix = "reorder_";
        private const string SmsDataSharingEnabled = "sms_data_sharing_enabled";
        private const string CustomBgTrendStart = "custom_bg_trend_start";
        private const string CustomBgTrendEnd = "custom_bg_trend_end";
        private const string SwipedZoomedBgTrendStart = "swiped_zoomed_bg_trend_start";
        private const string SwipedZoomedBgTrendEnd = "swiped_zoomed_bg_trend_end";
        private const string TipEventReminderType = "tip_event_reminder_type";
        private const string FirstName = "first_name";
        private const string LastName = "last_name";
        private const string DateOfBirth = "date_of_birth";
        private const string RegistrationReminder = "registration_reminder";
        private const string FirstLauchDate = "first_launch_date";
        private const string LowBgTipBgThreshold = "low_bg_tip_bg_threshold";
        private const string HighBgTipBgThreshold = "high_bg_tip_bg_threshold";
        private const string HcpCodeValidated = "hcp_code_validated";
        private const string AdvisorEnabled = "advisor_enabled";
        private const string LogbookEntryAdded = "logbook_entry_added";

        /// <summary>
        /// These keys are written in upper case and used exactly as written, so ASSOCIATION_STATUS
        /// and association_status would be two different keys.
        /// </summary>
        private const string AssociationStatus = "ASSOCIATION_STATUS";
        private const string AppInstallUniqueId = "APP_INSTALL_UNIQUE_ID";
        private const string AppDeviceOid = "APP_DEVICE_OID";
        private const string UrlAc360Website = "URL_AC360_WEBSITE";
        private const string UrlForgotPassword = "URL_FORGOT_PASSWORD";
        private const string AdvisorLastEnabled = "ADVISOR_LAST_ENABLED";
        private const string AdvisorLastDisabled = "ADVISOR_LAST_DISABLED";
        private const string ServicesSticky = "SERVICES_STICKY";
        private const string TimeKeeperGmt = "TIME_KEEPER_GMT";
        private const string TimeKeeperEt = "TIME_KEEPER_ET";
        private const string TimeKeeperKey = "TIME_KEEPER_KEY";
        private const string MeterDeltas = "meter_deltas";

        /// <summary>
        /// Upper bound on the numbered recipient keys: the loop reads data_sharing_recipient_0
        /// through data_sharing_recipient_9, so a key numbered 10 or higher is never copied.
        /// </summary>
        private const int DataSharingRecipientLimit = 10;
        /// <summary>
        /// Likewise only reorder_0 through reorder_9 are read when rebuilding the logbook field
        /// order.
        /// </summary>
        private const int LogBookEntryFieldLimit = 10;

        private const string UrlCreateANewAccount = "URL_CREATE_A_NEW_ACCOUNT";
        private const string LastCalc7DayAvgDate = "LAST_CALC_7_DAY_AVG_DATE";
        private const string LastCalc7DayAvg = "LAST_CALC_7_DAY_AVG";
        private const string TipEventBgThres = "tip_event_bg_thres";
        private const string NextNotificationId = "NextNotificationId";
        private const string EncrypterBaseSeed = "encrypter_base_seed";
        private const string PreviousMealMetric = "previous_meal_metric";
        private const string PreviousInsulin = "previous_insulin";
        private const string EulaVersionRead = "eula_version_read";
        private const string ExerciseTipEventDurationOption = "exercise_tip_event_duration_option";
        private const string InulinTipEventDurationOption = "insulin_tip_event_duration_option";
        private const string LowBgTipEventDurationOption = "low_bg_tip_event_duration_option";
        private const string HighBgTipEventDurationOption = "high_bg_tip_event_duration_option";
        private const string FromHomeAdvisorClick = "FROM_HOME_ADVISOR_CLICK";
        private const string FromAdvisorSettingsAdvisorClick = "FROM_ADVISOR_SETTINGS_ADVISOR_CLICK";
        private const string LastRecommendationFromMeterWasHypo = "LAST_RECOMMENDATION_FROM_METER_WAS_HYPO";
        private const string LastRecommendationWasFromMeter = "LAST_RECOMMENDATION_WAS_FROM_METER";

        private const string ThreeDayToneUri = "three_day_tone_uri";
        private const string LastPicUri = "last_pic_uri";
        private const string TipToneUri = "tip_tone_uri";
        
        /// <summary>
        /// Copies the older app's preferences into the new settings. A key the older app never
        /// wrote leaves the new setting as it is, except the glucose targets and thresholds, which
        /// then take the new defaults. Unit settings are stored as their old int codes,
        /// glucose values as floats in mg/dL, meal times as hour and minute ints, the date of birth
        /// as milliseconds, and the personal text (names, data sharing recipients) encrypted.
        /// </summary>
        public static void UpgradeUserSettings(
            ISharedPreferences previousSettings,
            IUserSettings currentSettings,
            IApplicationMetadata appMetadata,
            Deserializer deserializer,
            UserSettingsDefaults userSettingsDefaults)
        {
            // Units are stored as the older int codes and mapped by the Convert...Unit extensions;
            // a missing key leaves the current unit unchanged.
            IfInt(previousSettings, BgUnitOfMeasure, unit => currentSettings.BgUnit = unit.ConvertBloodGlucoseUnit());
            IfInt(previousSettings, CarbUnitOfMeasure, unit => currentSettings.CarbUnit = unit.ConvertCarbUnit());
            IfInt(previousSettings, CalorieUnitOfMeasure, unit => currentSettings.CalorieUnit = unit.ConvertCalorieUnit());
            IfInt(previousSettings, WeightUnitOfMeasure, unit => currentSettings.WeightUnit = unit.ConvertWeightUnit());
            IfInt(previousSettings, BloodPressureUnitOfMeasure, unit => currentSettings.BloodPressureUnit = unit.ConvertBloodPressureUnit());

            // Unlike the If helpers, GetBg always assigns, so a missing target overwrites the
            // current value with the default. For example, with no bg_target_high key this becomes
            // new Bg(userSettingsDefaults.BgTargetHigh, Mgdl).
            currentSettings.BgTargetHigh = GetBg(previousSettings, BgTargetHigh, userSettingsDefaults.BgTargetHigh);
            currentSettings.BgTargetLow = GetBg(previousSettings, BgTargetLow, userSettingsDefaults.BgTargetLow);
            currentSettings.BgTargetHypo = GetBg(previousSettings, BgTargetHypo, userSettingsDefaults.BgTargetHypo);
            currentSettings.BgTargetPreLow = GetBg(previousSettings, BgTargetPreLow, userSettingsDefaults.BgTargetPreLow);
            currentSettings.BgTargetPreHigh = GetBg(previousSettings, BgTargetPreHigh, userSettingsDefaults.BgTargetPreHigh);
            currentSettings.BgTargetPostLow = GetBg(previousSettings, BgTargetPostLow, userSettingsDefaults.BgTargetPostLow);
            currentSettings.BgTargetPostHigh = GetBg(previousSettings, BgTargetPostHigh, userSettingsDefaults.BgTargetPostHigh);
            // The tip thresholds follow the same rule as the targets: the stored float is used as
            // mg/dL, or the default when the key is missing.
            currentSettings.LowBgTipBgThreshold = GetBg(previousSettings, LowBgTipBgThreshold, userSettingsDefaults.LowBgTipBgThreshold);
            currentSettings.HighBgTipBgThreshold = GetBg(previousSettings, HighBgTipBgThreshold, userSettingsDefaults.HighBgTipBgThreshold);
            // ThreeDayRangesEnabled, in contrast, keeps its current value when the key is missing.
            IfBoolean(previousSettings, BgTargetThreeDayRange, enabled => currentSettings.ThreeDayRangesEnabled = enabled);

            // A meal time is copied only when both its hour and minute keys exist; a store with
            // breakfast_time_hours but no breakfast_time_mins leaves BreakfastTime as it is.
            IfTime(previousSettings, BreakfastTimeHours, BreakfastTimeMins, time => currentSettings.BreakfastTime = time);
            IfTime(previousSettings, LunchTimeHours, LunchTimeMins, time => currentSettings.LunchTime = time);
            IfTime(previousSettings, DinnerTimeHours, DinnerTimeMins, time => currentSettings.DinnerTime = time);
            IfTime(previousSettings, BedTimeHours, BedTimeMins, time => currentSettings.Bedtime = time);

            // Slot ids are read as ints and mapped through JavaUtil.ConvertInsulinValue, the same
            // conversion DeleteCongoUserSettings applies to the default slot values.
            IfInt(previousSettings, InsulinIdSlot1, id => currentSettings.InsulinSlot1 = JavaUtil.ConvertInsulinValue(id));
            IfInt(previousSettings, InsulinIdSlot2, id => currentSettings.InsulinSlot2 = JavaUtil.ConvertInsulinValue(id));
            IfInt(previousSettings, InsulinIdSlot3, id => currentSettings.InsulinSlot3 = JavaUtil.ConvertInsulinValue(id));
            IfInt(previousSettings, ThreeDayGraphToastCount, count => currentSettings.ThreeDayToastCount = count);

            // Each flag is copied only if its key exists, so IfBoolean never turns a missing key
            // into false.
            IfBoolean(previousSettings, TipSnoozeEnabled, enabled => currentSettings.TipSnoozeEnabled = enabled);
            IfBoolean(previousSettings, TipVibrateEnabled, enabled => currentSettings.TipVibrateEnabled = enabled);
            IfBoolean(previousSettings, ThreeDaySnoozeEnabled, enabled => currentSettings.ThreeDaySnoozeEnabled = enabled);
            IfBoolean(previousSettings, ThreeDayVibrateEnabled, enabled => currentSettings.ThreeDayVibrateEnabled = enabled);
            IfBoolean(previousSettings, SmsDataSharingEnabled, enabled => currentSettings.SmsDataSharingEnabled = enabled);
            IfBoolean(previousSettings, HcpCodeValidated, validated => currentSettings.HcpCodeValidated = validated);
            IfBoolean(previousSettings, AdvisorEnabled, enabled => currentSettings.AdvisorEnabled = enabled);
            IfBoolean(previousSettings, LogbookEntryAdded, added => currentSettings.HasAddedAnEntry = added);
            IfBoolean(previousSettings, RegistrationReminder, sent => currentSettings.RegistrationNotificationSent = sent);
            IfBoolean(previousSettings, AssociationStatus, associated => currentSettings.AssociationStatus = associated);
            IfBoolean(previousSettings, ServicesSticky, sticky => currentSettings.ServicesSticky = sticky);

            // A missing name key makes GetString return null, and that null goes to
            // DeserializeEncryptedString; the setter runs only through IfStringFromBlueNile on the
            // decrypted result.
            deserializer.DeserializeEncryptedString(previousSettings.GetString(FirstName, null)).IfStringFromBlueNile(name => currentSettings.FirstName = name);
            deserializer.DeserializeEncryptedString(previousSettings.GetString(LastName, null)).IfStringFromBlueNile(name => currentSettings.LastName = name);
            // Without this check, GetLong's fallback 0 would reach DeserializeCalendar as if it
            // were a stored date of birth.
            if (previousSettings.Contains(DateOfBirth))
            {
                // The stored long is boxed, wrapped into a Java Long for DeserializeCalendar, and
                // the resulting calendar is converted to the DateOfBirth type.
                currentSettings.DateOfBirth = deserializer.DeserializeCalendar(((long?)previousSettings.GetLong(DateOfBirth, 0)).ToJavaLong()).Convert();
            }

            // Recipients were kept one per numbered key; gaps are skipped.
            var recipients = new List<string>();
            // The index sets the order: values found at _0 and _3 become elements 0 and 1 of the
            // new array.
            for (int i = 0; i < DataSharingRecipientLimit; i++)
            {
                deserializer.DeserializeEncryptedString(previousSettings.GetString(DataSharingRecipientPrefix + i, null)).IfStringFromBlueNile(recipients.Add);
            }
            // An empty list leaves the current recipients untouched, so a store with no recipient
            // values never clears existing ones.
            if (recipients.Count > 0)
            {
                currentSettings.DataSharingRecipients = recipients.ToArray();
            }

            // The field order was kept as the old field key at each numbered position.
            var fieldOrder = new List<LogBookEntryField>();
            for (int i = 0; i < LogBookEntryFieldLimit; i++)
            {
                // These strings skip the deserializer and are read as plain keys; each is mapped
                // by ConvertLogbookEntryField in index order.
                previousSettings.GetString(ReorderPrefix + i, null).IfStringFromBlueNile(field => fieldOrder.Add(field.ConvertLogbookEntryField()));
            }
            // As with recipients, an empty result keeps the current field order.
            if (fieldOrder.Count > 0)
            {
                currentSettings.LogBookEntryFieldOrder = fieldOrder;
            }

            // The install id and device OID go to IApplicationMetadata, not to the user settings;
            // the two URLs below go to the settings.
            previousSettings.GetString(AppInstallUniqueId, null).IfStringFromBlueNile(appMetadata.SetAppInstallUniqueId);
            previousSettings.GetString(AppDeviceOid, null).IfStringFromBlueNile(appMetadata.SetDeviceOID);
            previousSettings.GetString(UrlAc360Website, null).IfStringFromBlueNile(url => currentSettings.UrlAc360Website = url);
            previousSettings.GetString(UrlForgotPassword, null).IfStringFromBlueNile(url => currentSettings.UrlForgetPassword = url);
        }

        /// <summary>
        /// Contains guards the read, so for a missing key the action is not called at all and
        /// GetInt's fallback 0 is never used. Android's GetInt throws ClassCastException when the
        /// key holds a non-int value, and that exception leaves UpgradeUserSettings.
        /// </summary>
        private static void IfInt(ISharedPreferences preferences, string key, Action<int> action)
        {
            if (preferences.Contains(key))
            {
                action(preferences.GetInt(key, 0));
            }
        }

        /// <summary>
        /// Same pattern as IfInt: GetBoolean's fallback false never reaches the action.
        /// </summary>
        private static void IfBoolean(ISharedPreferences preferences, string key, Action<bool> action)
        {
            if (preferences.Contains(key))
            {
                action(preferences.GetBoolean(key, false));
            }
        }

        /// <summary>
        /// Both keys must exist. The ints go to the Time constructor as hour then minute, so stored
        /// 7 and 30 give new Time(7, 30); no range check is done here.
        /// </summary>
        private static void IfTime(ISharedPreferences preferences, string hoursKey, string minutesKey, Action<Time> action)
        {
            if (preferences.Contains(hoursKey) && preferences.Contains(minutesKey))
            {
                action(new Time(preferences.GetInt(hoursKey, 0), preferences.GetInt(minutesKey, 0)));
            }
        }

        /// <summary>
        /// The stored value is a float widened to decimal and always tagged mg/dL, whatever unit
        /// BgUnit holds; a stored 180 becomes Bg(180, Mgdl). The default is already an mg/dL
        /// decimal.
        /// </summary>
        private static Bg GetBg(ISharedPreferences preferences, string key, decimal defaultMgdl)
        {
            return new Bg(preferences.Contains(key) ? (decimal)preferences.GetFloat(key, 0f) : defaultMgdl, BloodGlucoseUnit.Mgdl);
        }

        /// <summary>
        /// Resets the values UpgradeUserSettings fills, plus tip, reminder, trend and time keeper
        /// settings it never copies, without reading any preferences. Most values come from
        /// userSettingsDefaults, but HasAddedAnEntry and AdvisorEnabled are forced to false and
        /// TimeKeeperGmt and TimeKeeperEt to null.
        /// </summary>
        public static void DeleteCongoUserSettings(
            IUserSettings currentSettings, 
            IApplicationMetadata appMetadata, 
            IUserSettingsStorage currentStorage, 
            UserSettingsDefaults userSettingsDefaults)
        {
            currentSettings.ThreeDayToastCount = userSettingsDefaults.ThreeDayToastCount;
            currentSettings.BloodPressureUnit = userSettingsDefaults.BloodPressureUnitSetting;
            currentSettings.BgUnit = userSettingsDefaults.BgUnit;
            currentSettings.CarbUnit = userSettingsDefaults.CarbUnitSetting;
            currentSettings.CalorieUnit = userSettingsDefaults.CalorieUnitSetting;
            currentSettings.WeightUnit = userSettingsDefaults.WeightUnitSetting;
            currentSettings.HasAddedAnEntry = false;
            currentSettings.HcpCodeValidated = userSettingsDefaults.HcpCodeValidated;
            currentSettings.SmsDataSharingEnabled = userSettingsDefaults.SmsDataSharingEnabled;
            currentSettings.AdvisorEnabled = false;
            
            currentSettings.AssociationStatus = userSettingsDefaults.AssociationStatus;
            currentSettings.ServicesSticky = userSettingsDefaults.ServicesSticky;
            currentSettings.RegistrationNotificationSent = userSettingsDefaults.RegistrationNotificationSent;
            currentSettings.TipEventType = userSettingsDefaults.TipEventType;
            currentSettings.TipEventSubtype = userSettingsDefaults.TipEventSubtype;

            // All three stored tip event times (exercise, insulin, meal) get the same
            // TipExerciseEventTime default, so each tip's last event time starts from one shared value.
            currentSettings.SetLastTipEventTime(Core.DomainModel.StructuredTestEventType.EXERCISE, userSettingsDefaults.TipExerciseEventTime);
            currentSettings.SetLastTipEventTime(Core.DomainModel.StructuredTestEventType.INSULIN, userSettingsDefaults.TipExerciseEventTime);
            currentSettings.SetLastTipEventTime(Core.DomainModel.StructuredTestEventType.MEAL, userSettingsDefaults.TipExerciseEventTime);

            currentSettings.TipSnoozeEnabled = userSettingsDefaults.TipSnoozeEnabled;
            currentSettings.TipVibrateEnabled = userSettingsDefaults.TipVibrateEnabled;

            currentSettings.TipEventReminderType = userSettingsDefaults.TipEventReminderType;
            // Defaults hold plain mg/dL decimals, so each threshold and target is wrapped in a new
            // Bg with BloodGlucoseUnit.Mgdl, the same unit GetBg uses.
            currentSettings.LowBgTipBgThreshold = new Bg(userSettingsDefaults.LowBgTipBgThreshold, BloodGlucoseUnit.Mgdl);
            currentSettings.HighBgTipBgThreshold = new Bg(userSettingsDefaults.HighBgTipBgThreshold, BloodGlucoseUnit.Mgdl);
            currentSettings.ThreeDayVibrateEnabled = userSettingsDefaults.ThreeDayVibrateEnabled;
            currentSettings.ThreeDaySnoozeEnabled = userSettingsDefaults.ThreeDaySnoozeEnabled;
            currentSettings.ThreeDayReminderSetting = userSettingsDefaults.ThreeDayReminderSetting;
            currentSettings.TrendDateRangeSelection = userSettingsDefaults.TrendDateRangeSelection;
            // This key has no IUserSettings property here and is cleared by writing null straight
            // to storage, as are congo_date_of_birth, congo_ADVISOR_LAST_ENABLED and
            // congo_ADVISOR_LAST_DISABLED below.
            currentStorage.SetString("congo_three_day_start_time", null);
            currentSettings.ThreeDayRangesEnabled = userSettingsDefaults.ThreeDayRangesEnabled;
            currentSettings.BgTargetHigh = new Bg(userSettingsDefaults.BgTargetHigh, BloodGlucoseUnit.Mgdl);
            currentSettings.BgTargetLow = new Bg(userSettingsDefaults.BgTargetLow, BloodGlucoseUnit.Mgdl);
            currentSettings.BgTargetHypo = new Bg(userSettingsDefaults.BgTargetHypo, BloodGlucoseUnit.Mgdl);
            currentSettings.BgTargetPreLow = new Bg(userSettingsDefaults.BgTargetPreLow, BloodGlucoseUnit.Mgdl);
            currentSettings.BgTargetPostLow = new Bg(userSettingsDefaults.BgTargetPostLow, BloodGlucoseUnit.Mgdl);
            currentSettings.BgTargetPreHigh = new Bg(userSettingsDefaults.BgTargetPreHigh, BloodGlucoseUnit.Mgdl);
            currentSettings.BgTargetPostHigh = new Bg(userSettingsDefaults.BgTargetPostHigh, BloodGlucoseUnit.Mgdl);
            currentSettings.BreakfastTime = userSettingsDefaults.BreakfastTime;
            currentSettings.LunchTime = userSettingsDefaults.LunchTime;
            currentSettings.DinnerTime = userSettingsDefaults.DinnerTime;
            currentSettings.Bedtime = userSettingsDefaults.Bedtime;
            currentSettings.CustomBgTrendStart = userSettingsDefaults.CustomBgTrendStart;
            currentSettings.CustomBgTrendEnd = userSettingsDefaults.CustomBgTrendEnd;
            currentSettings.SwipedBgTrendStart = userSettingsDefaults.SwipedZoomedBgTrendStart;
            currentSettings.SwipedBgTrendEnd = userSettingsDefaults.SwipedZoomedBgTrendEnd;
            currentSettings.FirstName = userSettingsDefaults.FirstName;
            currentSettings.LastName = userSettingsDefaults.LastName;
            currentStorage.SetString("congo_date_of_birth", null);
            currentStorage.SetString("congo_ADVISOR_LAST_ENABLED", null);
            currentStorage.SetString("congo_ADVISOR_LAST_DISABLED", null);
            // Default slots go through the same ConvertInsulinValue as upgraded slot ids, so both
            // paths assign the same value type.
            currentSettings.InsulinSlot1 = JavaUtil.ConvertInsulinValue(userSettingsDefaults.InsulinSlot1);
            currentSettings.InsulinSlot2 = JavaUtil.ConvertInsulinValue(userSettingsDefaults.InsulinSlot2);
            currentSettings.InsulinSlot3 = JavaUtil.ConvertInsulinValue(userSettingsDefaults.InsulinSlot3);
            // The GMT and ET values are cleared to null, while TimeKeeperKey takes its default.
            currentSettings.TimeKeeperGmt = null;
            currentSettings.TimeKeeperEt = null;
            currentSettings.TimeKeeperKey = userSettingsDefaults.TimeKeeperKey;
            // These reset the two ids in IApplicationMetadata, the same place UpgradeUserSettings
            // writes them.
            appMetadata.SetAppInstallUniqueId(userSettingsDefaults.AppInstallUniqueId);
            appMetadata.SetDeviceOID(userSettingsDefaults.AppDeviceOId);
            currentSettings.UrlAc360Website = userSettingsDefaults.UrlAc360Website;
            currentSettings.UrlForgetPassword = userSettingsDefaults.UrlForgotPassword;
            // Recipients become an empty array rather than null.
            currentSettings.DataSharingRecipients = new string[] { };
            currentSettings.LogBookEntryFieldOrder = userSettingsDefaults.LogBookEntryFieldOrder;
        }
    }
}
