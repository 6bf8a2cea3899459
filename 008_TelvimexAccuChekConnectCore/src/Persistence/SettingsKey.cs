/*
 * Defines the string keys under which settings are stored, most of them built by joining a private
 * prefix constant to a suffix. The members are const, so each resulting string is compiled into
 * every caller. The exact text is what identifies a stored value, so editing a prefix or suffix
 * points reads at a different entry, and values saved under the old text are no longer found.
 * Member names do not always echo the stored text, so read the literal rather than the name when
 * matching keys.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public static class SettingsKey
    {
        /// <summary>
        /// Concatenated into most keys below; for example, AdvisorEnabled resolves to
        /// congo_advisor_enabled. Changing it renames every key that uses it at once.
        /// </summary>
        private const string CongoKeyPrefix = "congo_";
        /// <summary>
        /// Used by AnalyticsEnabled and the three diary keys, so those keys sit apart from their
        /// congo_ neighbours even though they appear in the same list.
        /// </summary>
        private const string EuphratesSR5KeyPrefix = "euphratessr5_";
        /// <summary>
        /// Used only by Email, which gives danube_email.
        /// </summary>
        private const string DanubeKeyPrefix = "danube_";
        /// <summary>
        /// Prefix for the five OpenId keys at the end; for example, OpenIdClientId becomes
        /// open_id_client_id.
        /// </summary>
        private const string OpenIdKeyPrefix = "open_id_";
        /// <summary>
        /// Prefix for the three Aws keys; for example, AwsKmsIdKey becomes aws_kms_id_key.
        /// </summary>
        private const string AwsKeyPrefix = "aws_";

        public const string AdvisorEnabled = CongoKeyPrefix + "advisor_enabled";
        public const string AnalyticsEnabled = EuphratesSR5KeyPrefix + "analytics_enabled";
        public const string BgTargetHigh = CongoKeyPrefix + "bg_target_high";
        public const string BgTargetHypo = CongoKeyPrefix + "bg_target_hypo";
        public const string BgTargetLow = CongoKeyPrefix + "bg_target_low";
        public const string BgTargetPreLow = CongoKeyPrefix + "bg_target_pre_low";
        public const string BgTargetPreHigh = CongoKeyPrefix + "bg_target_pre_high";
        public const string BgTargetPostLow = CongoKeyPrefix + "bg_target_post_low";
        public const string BgTargetPostHigh = CongoKeyPrefix + "bg_target_post_high";
        public const string BreakfastTime = CongoKeyPrefix + "breakfast_time";
        public const string Bedtime = CongoKeyPrefix + "bedtime";
        /// <summary>
        /// Suffix casing varies across keys: this one is CamelCase, while others are snake_case or
        /// upper case. The text, casing included, must be kept exactly as written.
        /// </summary>
        public const string CreateAccountUrl = CongoKeyPrefix + "CreateAccountUrl";
        public const string BgUnit = CongoKeyPrefix + "bg_unit";
        public const string BloodPressureUnit = CongoKeyPrefix + "blood_pressure_unit";
        public const string CalorieUnit = CongoKeyPrefix + "calorie_unit_of_measure";
        public const string CarbUnit = CongoKeyPrefix + "carb_unit_of_measure";
        public const string DefaultMealInfo = CongoKeyPrefix + "default_meal_info";
        public const string DefaultInsulinSlot = CongoKeyPrefix + "default_insulin_slot";
        public const string WeightUnit = CongoKeyPrefix + "weight_unit_of_measure";
        public const string ThreeDayRangesEnabled = CongoKeyPrefix + "three_day_ranges_enabled";
        public const string DinnerTime = CongoKeyPrefix + "dinner_time";
        /// <summary>
        /// The member name and the stored text differ: this key ends in eula_version_read.
        /// </summary>
        public const string EulaAcceptedVersion = CongoKeyPrefix + "eula_version_read";
        public const string HasOnlineAccountAssociation = CongoKeyPrefix + "HasOnlineAccountAssociation";
        public const string LogbookEntryAdded = CongoKeyPrefix + "LogbookEntryAdded";
        public const string LoginUrl = CongoKeyPrefix + "LoginUrl";
        public const string LunchTime = CongoKeyPrefix + "lunch_time";
        /// <summary>
        /// No prefix, so the stored key is exactly picture_upload_method. FmdbaHcpCodeValidated and
        /// UseFixedMealAdvisor below are also unprefixed.
        /// </summary>
        public const string PictureUploadMethod = "picture_upload_method";
        /// <summary>
        /// Stored as congo_three_day_graph_toast_count, while the IUserSettings property is named
        /// ThreeDayToastCount, so search by key text, not by name.
        /// </summary>
        public const string ThreeDayGraphToastCount = CongoKeyPrefix + "three_day_graph_toast_count";
        /// <summary>
        /// The suffix includes reminder_ and ends in enable rather than enabled, unlike the member
        /// name; the same pattern holds for the snooze key below.
        /// </summary>
        public const string ThreeDayVibrateEnabled = CongoKeyPrefix + "three_day_reminder_vibrate_enable";
        public const string ThreeDaySnoozeEnabled = CongoKeyPrefix + "three_day_reminder_snooze_enable";
        public const string TipVibrateEnabled = CongoKeyPrefix + "tip_vibrate_enabled";
        public const string TipSnoozeEnabled = CongoKeyPrefix + "tip_snooze_enabled";
        public const string FirstName = CongoKeyPrefix + "first_name";
        public const string LastName = CongoKeyPrefix + "last_name";
        public const string DateOfBirth = CongoKeyPrefix + "date_of_birth";
        public const string Email = DanubeKeyPrefix + "email";
        public const string HcpCodeValidated = CongoKeyPrefix + "hcp_code_validated";
        public const string FmdbaHcpCodeValidated = "hcp_fmdba_code_validated";
        public const string UseFixedMealAdvisor = "use_fixed_meal_advisor";
        public const string FromHomeAdvisorClick = CongoKeyPrefix + "FROM_HOME_ADVISOR_CLICK";
        public const string FromAdvisorSettingsAdvisorClick = CongoKeyPrefix + "FROM_ADVISOR_SETTINGS_ADVISOR_CLICK";
        public const string RegistrationNotificationSent = CongoKeyPrefix + "registration_notification_sent";
        /// <summary>
        /// SendPhotoFromWifiOnly and PictureUploadMethod are separate keys, each with its own
        /// stored value.
        /// </summary>
        public const string SendPhotoFromWifiOnly = CongoKeyPrefix + "send_photo_from_wifi_only";
        public const string AssociationStatus = CongoKeyPrefix + "ASSOCIATION_STATUS";
        public const string AssociationDeviceModelName = CongoKeyPrefix + "association_device_model_name";
        public const string ServicesSticky = CongoKeyPrefix + "SERVICES_STICKY";
        public const string SmsDataSharingDemographicsEnabled = CongoKeyPrefix + "sms_data_sharing_demographics_enabled";
        public const string SmsDataSharingEnabled = CongoKeyPrefix + "sms_data_sharing_enabled";
        public const string CustomBgTrendStart = CongoKeyPrefix + "custom_bg_trend_start";
        public const string CustomBgTrendEnd = CongoKeyPrefix + "custom_bg_trend_end";
        /// <summary>
        /// The stored text says swiped_zoomed, while the IUserSettings properties are
        /// SwipedBgTrendStart and SwipedBgTrendEnd.
        /// </summary>
        public const string SwipedZoomedBgTrendStart = CongoKeyPrefix + "swiped_zoomed_bg_trend_start";
        public const string SwipedZoomedBgTrendEnd = CongoKeyPrefix + "swiped_zoomed_bg_trend_end";
        public const string NextNotificationId = CongoKeyPrefix + "NextNotificationId";
        public const string ThreeDayReminderSetting = CongoKeyPrefix + "three_day_reminder_setting";
        public const string TipEventType = CongoKeyPrefix + "tip_event_type";
        public const string TipEventSubtype = CongoKeyPrefix + "tip_event_subtype";
        public const string TrendDateRangeSelection = CongoKeyPrefix + "trend_date_range_selection";

        /// <summary>
        /// The diary keys use the euphratessr5_ prefix. This member is DiaryDateRangeSelection,
        /// while IUserSettings exposes SelectedDiaryDateRange.
        /// </summary>
        public const string DiaryDateRangeSelection = EuphratesSR5KeyPrefix + "diary_date_range_selection";
        public const string DiaryStartDate = EuphratesSR5KeyPrefix + "diary_start";
        public const string DiaryEndDate = EuphratesSR5KeyPrefix + "diary_end";
        public const string EncrypterBaseSeed = CongoKeyPrefix + "encrypter_base_seed";
        public const string TipEventReminderType = CongoKeyPrefix + "tip_event_reminder_type";
        public const string ThreeDayStartTime = CongoKeyPrefix + "three_day_start_time";
        public const string AdvisorLastEnabled = CongoKeyPrefix + "ADVISOR_LAST_ENABLED";
        public const string AdvisorLastDisabled = CongoKeyPrefix + "ADVISOR_LAST_DISABLED";
        public const string IsChangingAdvisorType = CongoKeyPrefix + "is_changing_advisor_type";
        public const string MeterDeltas = CongoKeyPrefix + "meter_deltas";
        public const string Reminders = CongoKeyPrefix + "Reminders";
        public const string ThreeDayToneUri = CongoKeyPrefix + "three_day_tone_uri";
        public const string TipToneUri = CongoKeyPrefix + "tip_tone_uri";
        public const string LastPictureUri = CongoKeyPrefix + "last_picture_uri";
        public const string LastCalc7DayAvgDate = CongoKeyPrefix + "LAST_CALC_7_DAY_AVG_DATE";
        public const string LastCalc7DayAvg = CongoKeyPrefix + "LAST_CALC_7_DAY_AVG";
        public const string TipExerciseEventTime = CongoKeyPrefix + "tip_exercise_event_time";
        public const string TipInsulinEventTime = CongoKeyPrefix + "tip_insulin_event_time";
        public const string TipEventTime = CongoKeyPrefix + "tip_event_time";
        public const string TimeKeeperGmt = CongoKeyPrefix + "TIME_KEEPER_GMT";
        public const string TimeKeeperEt = CongoKeyPrefix + "TIME_KEEPER_ET";
        public const string TimeKeeperKey = CongoKeyPrefix + "TIME_KEEPER_KEY";
        /// <summary>
        /// The stored text carries an extra SR1_ segment that does not appear in the member name;
        /// keep it verbatim.
        /// </summary>
        public const string TimeKeeperResetState = CongoKeyPrefix + "SR1_TIME_KEEPER_RESET_STATE";
        public const string DataSharingRecipients = CongoKeyPrefix + "data_sharing_recipients";
        public const string LogBookEntryFieldOrder = CongoKeyPrefix + "log_book_entry_field_order";
        public const string InsulinSlot1 = CongoKeyPrefix + "insulin_slot_1";
        public const string InsulinSlot2 = CongoKeyPrefix + "insulin_slot_2";
        public const string InsulinSlot3 = CongoKeyPrefix + "insulin_slot_3";
        public const string FirstLaunchDate = CongoKeyPrefix + "first_launch_date";
        public const string UrlAc360Website = CongoKeyPrefix + "URL_AC360_WEBSITE";
        public const string UrlCreateANewAccount = CongoKeyPrefix + "URL_CREATE_A_NEW_ACCOUNT";
        /// <summary>
        /// The member here is UrlForgotPassword, while IUserSettings names its property
        /// UrlForgetPassword; the stored suffix is URL_FORGOT_PASSWORD.
        /// </summary>
        public const string UrlForgotPassword = CongoKeyPrefix + "URL_FORGOT_PASSWORD";
        public const string AppInstallUniqueId = CongoKeyPrefix + "APP_INSTALL_UNIQUE_ID";
        public const string AppDeviceOId = CongoKeyPrefix + "APP_DEVICE_OID";
        public const string LowBgTipBgThreshold = CongoKeyPrefix + "low_bg_tip_bg_threshold";
        public const string HighBgTipBgThreshold = CongoKeyPrefix + "high_bg_tip_bg_threshold";
        public const string TipExerciseEventDuration = CongoKeyPrefix + "tip_exercise_event_duration";
        public const string TipHighBgEventDuration = CongoKeyPrefix + "tip_high_bg_event_duration";
        public const string TipLowBgEventDuration = CongoKeyPrefix + "tip_low_bg_event_duration";
        public const string TipInsulinEventDuration = CongoKeyPrefix + "tip_insulin_event_duration";
        public const string ShowSetupScreen = CongoKeyPrefix + "show_setup_screen";
        /// <summary>
        /// These three keys and RetirementUrl below have no prefix, so their stored text is the
        /// bare suffix.
        /// </summary>
        public const string RetirementPageLastShown = "retirement_page_last_shown";
        public const string OnlineDiscontinuationPageLastShown = "online_discontinuation_page_last_shown";
        public const string RetirementTripwire = "retirement_tripwire";
        public const string ValidateSSL = CongoKeyPrefix + "validate_ssl";
        /// <summary>
        /// The member ends in iOs, IUserSettings uses GoogleAnalyticsiOS, and the stored suffix is
        /// all lowercase.
        /// </summary>
        public const string GoogleAnalyticsiOs = CongoKeyPrefix + "google_analytics_ios";
        public const string GoogleAnalyticsAndroid = CongoKeyPrefix + "google_analytics_android";
        public const string ActivationUrl = CongoKeyPrefix + "activation_url";
        public const string RegistrationUrl = CongoKeyPrefix + "registration_url";
        public const string WebUrl = CongoKeyPrefix + "web_url";
        public const string RetirementUrl = "retirement_url";
        public const string WebBrowserUrl = CongoKeyPrefix + "web_browser_url";

        public const string OpenIdApiKey = OpenIdKeyPrefix + "api_key";
        public const string OpenIdRedirectUri = OpenIdKeyPrefix + "redirect_uri";
        public const string OpenIdHostAccessUri = OpenIdKeyPrefix + "host_access_uri";
        public const string OpenIdHostApiManagerUri = OpenIdKeyPrefix + "host_api_manager_uri";
        public const string OpenIdClientId = OpenIdKeyPrefix + "client_id";

        public const string AwsCredentialClientId = AwsKeyPrefix + "credential_client_id";
        public const string AwsCredentialClientSecret = AwsKeyPrefix + "credential_client_secret";
        public const string AwsKmsIdKey = AwsKeyPrefix + "kms_id_key";
    }
}
