/*
 * Stores user preferences, blood glucose targets, reminder state and service endpoints in a
 * key-value store. Most settings are properties whose getter reads one key with a fallback from
 * UserSettingsDefaults and whose setter writes that key and raises PropertyChanged. Glucose values
 * are kept as mg/dL numbers whatever the display unit, insulins are stored by id and resolved
 * through Insulins, and list settings are spread across numbered keys. Changing BgUnit also
 * publishes a BgUnitsUpdatedMessage on the TinyMessenger hub. The constructor hands the instance
 * to the configuration manager to apply defaults, and the Reset and SaveDefault methods rewrite
 * groups of settings, mostly through the same setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Messaging;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
	/// <summary>
	/// Property names passed to RaisePropertyChanged are plain strings, so renaming a property
	/// means updating its string as well, or listeners stop hearing about changes to it.
	/// </summary>
	public class UserSettings : PropertyChangedBase, IUserSettings
	{
		/// <summary>
		/// Key-value backing store. Each persisted property reads its key with a fallback and
		/// writes the same key, so the key string must match exactly between a getter and its
		/// setter.
		/// </summary>
		private readonly IUserSettingsStorage _storage;
		/// <summary>
		/// Supplies the running application version for EULA acceptance and the country code used
		/// to filter insulins.
		/// </summary>
		private readonly IApplicationMetadata _appMetadata;
		/// <summary>
		/// Fallback values returned when a key has nothing stored, and the values the Reset and
		/// SaveDefault methods write back.
		/// </summary>
		private readonly UserSettingsDefaults _defaults;
		/// <summary>
		/// Turns stored insulin ids back into InsulinType instances.
		/// </summary>
		private readonly Insulins _insulins;
		/// <summary>
		/// Hub on which changes to BgUnit are announced.
		/// </summary>
		private readonly ITinyMessengerHub _messengerHub;
		/// <summary>
		/// Used only in the constructor, to apply configured defaults to this instance.
		/// </summary>
		private readonly IConfigurationManager _configurationManager;

		/// <summary>
		/// Held in memory only. Unlike the other settings it is never written to storage, so it is
		/// lost with the instance.
		/// </summary>
		private IReleaseFeatures _releaseFeatures;

		/// <summary>
		/// True only when the stored accepted version equals the running version. Installing a
		/// different version makes this false again until AcceptEula is called. With nothing
		/// stored, the fallback string is compared instead.
		/// </summary>
		public bool HasAcceptedEula
		{
			get { return _storage.GetString("congo_eula_version_read", "0.0") == _appMetadata.ApplicationVersion; }
		}

		public bool HasAddedAnEntry
		{
			get { return _storage.GetBoolean("congo_LogbookEntryAdded", false); }
			set
			{
				_storage.SetBoolean("congo_LogbookEntryAdded", value);
				RaisePropertyChanged("HasAddedAnEntry");
			}
		}

		public bool AdvisorEnabled
		{
			get { return _storage.GetBoolean("congo_advisor_enabled", false); }
			set
			{
				_storage.SetBoolean("congo_advisor_enabled", value);
				RaisePropertyChanged("AdvisorEnabled");
			}
		}

		public bool AnalyticsEnabled
		{
			// Falls back to _defaults.AnalyticsEnabled until SaveDefaultAnalyticsStatus or this
			// setter stores a value.
			get { return _storage.GetBoolean("euphratessr5_analytics_enabled", _defaults.AnalyticsEnabled); }
			set
			{
				_storage.SetBoolean("euphratessr5_analytics_enabled", value);
				RaisePropertyChanged("AnalyticsEnabled");
			}
		}

		public PictureUploadSettings PictureUploadMethod
		{
			// Enum settings read their stored value with a default from _defaults and write it
			// back through SetEnum.
			get { return _storage.GetEnum("picture_upload_method", _defaults.DefaultPictureUploadMethod); }
			set
			{
				_storage.SetEnum("picture_upload_method", value);
				RaisePropertyChanged("PictureUploadMethod");
			}
		}

		public MealInfo DefaultMealType
		{
			get { return _storage.GetEnum("congo_default_meal_info", _defaults.DefaultMealInfo); }
			set
			{
				_storage.SetEnum("congo_default_meal_info", value);
				RaisePropertyChanged("DefaultMealType");
			}
		}

		public InsulinSlotType? DefaultInsulinSlot
		{
			get
			{
				// -1 marks "no default slot". Setting null stores -1 and reading -1 gives null.
				// Any other stored number is cast to InsulinSlotType.
				var insulinSlot = _storage.GetInt("congo_default_insulin_slot", -1);
				return insulinSlot != -1 ? (InsulinSlotType?)insulinSlot : null;
			}
			set
			{
				_storage.SetInt("congo_default_insulin_slot", value == null ? -1 : (int)value);
				RaisePropertyChanged("DefaultInsulinSlot");
			}
		}

		/// <summary>
		/// Glucose targets are stored as mg/dL decimals whatever BgUnit is, and the getter rebuilds
		/// a Bg tagged Mgdl. A target entered in another unit therefore reads back as its mg/dL
		/// equivalent. For example, a Bg whose ValueInMgdl is 70 is saved as 70 and returned as
		/// Bg(70, Mgdl).
		/// </summary>
		public Bg BgTargetHypo
		{
			get { return new Bg(_storage.GetDecimal("congo_bg_target_hypo", _defaults.BgTargetHypo), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_bg_target_hypo", value.ValueInMgdl());
				RaisePropertyChanged("BgTargetHypo");
			}
		}

		public Bg BgTargetLow
		{
			get { return new Bg(_storage.GetDecimal("congo_bg_target_low", _defaults.BgTargetLow), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_bg_target_low", value.ValueInMgdl());
				RaisePropertyChanged("BgTargetLow");
			}
		}

		public Bg BgTargetHigh
		{
			get { return new Bg(_storage.GetDecimal("congo_bg_target_high", _defaults.BgTargetHigh), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_bg_target_high", value.ValueInMgdl());
				RaisePropertyChanged("BgTargetHigh");
			}
		}

		/// <summary>
		/// The pre- and post-event targets are only used by GetThreeDayBgTargetLow/High while
		/// ThreeDayRangesEnabled is true.
		/// </summary>
		public Bg BgTargetPreLow
		{
			get { return new Bg(_storage.GetDecimal("congo_bg_target_pre_low", _defaults.BgTargetPreLow), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_bg_target_pre_low", value.ValueInMgdl());
				RaisePropertyChanged("BgTargetPreLow");
			}
		}

		public Bg BgTargetPreHigh
		{
			get { return new Bg(_storage.GetDecimal("congo_bg_target_pre_high", _defaults.BgTargetPreHigh), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_bg_target_pre_high", value.ValueInMgdl());
				RaisePropertyChanged("BgTargetPreHigh");
			}
		}

		public Bg BgTargetPostLow
		{
			get { return new Bg(_storage.GetDecimal("congo_bg_target_post_low", _defaults.BgTargetPostLow), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_bg_target_post_low", value.ValueInMgdl());
				RaisePropertyChanged("BgTargetPostLow");
			}
		}

		public Bg BgTargetPostHigh
		{
			get { return new Bg(_storage.GetDecimal("congo_bg_target_post_high", _defaults.BgTargetPostHigh), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_bg_target_post_high", value.ValueInMgdl());
				RaisePropertyChanged("BgTargetPostHigh");
			}
		}

		/// <summary>
		/// These four meal times are also reached through GetMealEventTime, which maps BgEventGroup
		/// values onto them.
		/// </summary>
		public Time BreakfastTime
		{
			get { return _storage.GetTime("congo_breakfast_time", _defaults.BreakfastTime); }
			set
			{
				_storage.SetTime("congo_breakfast_time", value);
				RaisePropertyChanged("BreakfastTime");
			}
		}

		public Time LunchTime
		{
			get { return _storage.GetTime("congo_lunch_time", _defaults.LunchTime); }
			set
			{
				_storage.SetTime("congo_lunch_time", value);
				RaisePropertyChanged("LunchTime");
			}
		}

		public Time DinnerTime
		{
			get { return _storage.GetTime("congo_dinner_time", _defaults.DinnerTime); }
			set
			{
				_storage.SetTime("congo_dinner_time", value);
				RaisePropertyChanged("DinnerTime");
			}
		}

		public Time Bedtime
		{
			get { return _storage.GetTime("congo_bedtime", _defaults.Bedtime); }
			set
			{
				_storage.SetTime("congo_bedtime", value);
				RaisePropertyChanged("Bedtime");
			}
		}

		/// <summary>
		/// Endpoint strings fall back to null, not to _defaults, so callers see null until
		/// something stores a value.
		/// </summary>
		public string WebUrl
		{
			get { return _storage.GetString("congo_web_url", null); }
			set
			{
				_storage.SetString("congo_web_url", value);
				RaisePropertyChanged("WebUrl");
			}
		}

		public string WebBrowserUrl
		{
			get { return _storage.GetString("congo_web_browser_url", null); }
			set
			{
				_storage.SetString("congo_web_browser_url", value);
				RaisePropertyChanged("WebBrowserUrl");
			}
		}

		public string RegistrationUrl
		{
			get { return _storage.GetString("congo_registration_url", null); }
			set
			{
				_storage.SetString("congo_registration_url", value);
				RaisePropertyChanged("RegistrationUrl");
			}
		}

		public string ActivationUrl
		{
			get { return _storage.GetString("congo_activation_url", null); }
			set
			{
				_storage.SetString("congo_activation_url", value);
				RaisePropertyChanged("ActivationUrl");
			}
		}

		public string RetirementUrl
		{
			get { return _storage.GetString("retirement_url", null); }
			set
			{
				_storage.SetString("retirement_url", value);
				RaisePropertyChanged("RetirementUrl");
			}
		}

		public string GoogleAnalyticsAndroid
		{
			get { return _storage.GetString("congo_google_analytics_android", null); }
			set
			{
				_storage.SetString("congo_google_analytics_android", value);
				RaisePropertyChanged("GoogleAnalyticsAndroid");
			}
		}

		public string GoogleAnalyticsiOS
		{
			get { return _storage.GetString("congo_google_analytics_ios", null); }
			set
			{
				_storage.SetString("congo_google_analytics_ios", value);
				RaisePropertyChanged("GoogleAnalyticsiOS");
			}
		 }

		/// <summary>
		/// Falls back to true when nothing is stored, without consulting _defaults.
		/// </summary>
		public bool ValidateSSL
		{
			get { return _storage.GetBoolean("congo_validate_ssl", true); }
			set
			{
				_storage.SetBoolean("congo_validate_ssl", value);
				RaisePropertyChanged("ValidateSSL");
			}
		}

		public BloodGlucoseUnit BgUnit
		{
			get { return _storage.GetEnum("congo_bg_unit", _defaults.BgUnit); }
			set
			{
				_storage.SetEnum("congo_bg_unit", value);
				RaisePropertyChanged("BgUnit");
				// Published only after the new unit is stored, so subscribers that read BgUnit see
				// the new value. Reset and SaveDefault methods that assign BgUnit publish this
				// message too.
				_messengerHub.Publish(new BgUnitsUpdatedMessage(this));
			}
		}

		public BloodPressureUnit BloodPressureUnit
		{
			get { return _storage.GetEnum("congo_blood_pressure_unit", _defaults.BloodPressureUnitSetting); }
			set
			{
				_storage.SetEnum("congo_blood_pressure_unit", value);
				RaisePropertyChanged("BloodPressureUnit");
			}
		}

		public CarbUnit CarbUnit
		{
			get { return _storage.GetEnum("congo_carb_unit_of_measure", _defaults.CarbUnitSetting); }
			set
			{
				_storage.SetEnum("congo_carb_unit_of_measure", value);
				RaisePropertyChanged("CarbUnit");
			}
		}

		public WeightUnit WeightUnit
		{
			get { return _storage.GetEnum("congo_weight_unit_of_measure", _defaults.WeightUnitSetting); }
			set
			{
				_storage.SetEnum("congo_weight_unit_of_measure", value);
				RaisePropertyChanged("WeightUnit");
			}
		}

		public CalorieUnit CalorieUnit
		{
			get { return _storage.GetEnum("congo_calorie_unit_of_measure", _defaults.CalorieUnitSetting); }
			set
			{
				_storage.SetEnum("congo_calorie_unit_of_measure", value);
				RaisePropertyChanged("CalorieUnit");
			}
		}

		public InsulinType InsulinSlot1
		{
			get
			{
				// Only the insulin id is stored. Each read resolves it again through
				// Insulins.ForId.
				var insulinId = _storage.GetInt("congo_insulin_slot_1", _defaults.InsulinSlot1);
				return _insulins.ForId(insulinId);
			}
			set
			{
				// value must be non-null because its Id is read; only that id is written.
				_storage.SetInt("congo_insulin_slot_1", value.Id);
				RaisePropertyChanged("InsulinSlot1");
			}
		}

		/// <summary>
		/// Gives the default id for slot 1 straight from _defaults, without touching storage.
		/// </summary>
		public int DefaultInsulinSlot1Id
		{
			get { return _defaults.InsulinSlot1; }
		}

		public InsulinType InsulinSlot2
		{
			get
			{
				var insulinId = _storage.GetInt("congo_insulin_slot_2", _defaults.InsulinSlot2);
				return _insulins.ForId(insulinId);
			}
			set
			{
				_storage.SetInt("congo_insulin_slot_2", value.Id);
				RaisePropertyChanged("InsulinSlot2");
			}
		}

		public InsulinType InsulinSlot3
		{
			get
			{
				var insulinId = _storage.GetInt("congo_insulin_slot_3", _defaults.InsulinSlot3);
				return _insulins.ForId(insulinId);
			}
			set
			{
				_storage.SetInt("congo_insulin_slot_3", value.Id);
				RaisePropertyChanged("InsulinSlot3");
			}
		}

		/// <summary>
		/// Records the running version as accepted. No PropertyChanged is raised for
		/// HasAcceptedEula.
		/// </summary>
		public void AcceptEula()
		{
			_storage.SetString("congo_eula_version_read", _appMetadata.ApplicationVersion);
		}

		/// <summary>
		/// Writes the default unit only into unit keys that have nothing stored yet, leaving units
		/// the user chose alone. Each write goes through the property setter, so assigning BgUnit
		/// here also publishes BgUnitsUpdatedMessage.
		/// </summary>
		public void SaveDefaultDisplayUnits()
		{
			if (IsDisplayUnitUnset("congo_bg_unit"))
				BgUnit = _defaults.BgUnit;

			if (IsDisplayUnitUnset("congo_carb_unit_of_measure"))
				CarbUnit = _defaults.CarbUnitSetting;

			if (IsDisplayUnitUnset("congo_blood_pressure_unit"))
				BloodPressureUnit = _defaults.BloodPressureUnitSetting;

			if (IsDisplayUnitUnset("congo_calorie_unit_of_measure"))
				CalorieUnit = _defaults.CalorieUnitSetting;

			if (IsDisplayUnitUnset("congo_weight_unit_of_measure"))
				WeightUnit = _defaults.WeightUnitSetting;
		}

		/// <summary>
		/// A key counts as unset when reading it as a string, with a null fallback, returns null.
		/// </summary>
		private bool IsDisplayUnitUnset(string settingsKey)
		{
			return _storage.GetString(settingsKey, null) == null;
		}

		/// <summary>
		/// Stores the current default only when no analytics choice exists yet, so later reads no
		/// longer fall back to _defaults.
		/// </summary>
		public void SaveDefaultAnalyticsStatus()
		{
			if (IsAnalyticsStatusUnset())
				AnalyticsEnabled = _defaults.AnalyticsEnabled;
		}

		private bool IsAnalyticsStatusUnset()
		{
			// HasSetting is needed because the AnalyticsEnabled getter substitutes the default and
			// cannot tell a stored value from a missing one.
			return !_storage.HasSetting("euphratessr5_analytics_enabled");
		}

		/// <summary>
		/// Switches GetThreeDayBgTargetLow/High between the pre/post event targets and the general
		/// ones.
		/// </summary>
		public bool ThreeDayRangesEnabled
		{
			get { return _storage.GetBoolean("congo_three_day_ranges_enabled", _defaults.ThreeDayRangesEnabled); }
			set
			{
				_storage.SetBoolean("congo_three_day_ranges_enabled", value);
				RaisePropertyChanged("ThreeDayRangesEnabled");
			}
		}

		public int ThreeDayToastCount
		{
			get { return _storage.GetInt("congo_three_day_graph_toast_count", _defaults.ThreeDayToastCount); }
			set
			{
				_storage.SetInt("congo_three_day_graph_toast_count", value);
				RaisePropertyChanged("ThreeDayToastCount");
			}
		}

		public bool ThreeDayVibrateEnabled
		{
			get { return _storage.GetBoolean("congo_three_day_reminder_vibrate_enable", _defaults.ThreeDayVibrateEnabled); }
			set
			{
				_storage.SetBoolean("congo_three_day_reminder_vibrate_enable", value);
				RaisePropertyChanged("ThreeDayVibrateEnabled");
			}
		}

		public bool ThreeDaySnoozeEnabled
		{
			get { return _storage.GetBoolean("congo_three_day_reminder_snooze_enable", _defaults.ThreeDaySnoozeEnabled); }
			set
			{
				_storage.SetBoolean("congo_three_day_reminder_snooze_enable", value);
				RaisePropertyChanged("ThreeDaySnoozeEnabled");
			}
		}

		public bool TipVibrateEnabled
		{
			get { return _storage.GetBoolean("congo_tip_vibrate_enabled", _defaults.TipVibrateEnabled); }
			set
			{
				_storage.SetBoolean("congo_tip_vibrate_enabled", value);
				RaisePropertyChanged("TipVibrateEnabled");
			}
		}

		public bool TipSnoozeEnabled
		{
			get { return _storage.GetBoolean("congo_tip_snooze_enabled", _defaults.TipSnoozeEnabled); }
			set
			{
				_storage.SetBoolean("congo_tip_snooze_enabled", value);
				RaisePropertyChanged("TipSnoozeEnabled");
			}
		}

		public string FirstName
		{
			get { return _storage.GetString("congo_first_name", _defaults.FirstName); }
			set
			{
				_storage.SetString("congo_first_name", value);
				RaisePropertyChanged("FirstName");
			}
		}

		public string LastName
		{
			get { return _storage.GetString("congo_last_name", _defaults.LastName); }
			set
			{
				_storage.SetString("congo_last_name", value);
				RaisePropertyChanged("LastName");
			}
		}

		public DateTimeWrapper DateOfBirth
		{
			get { return _storage.GetDateTime("congo_date_of_birth", _defaults.DateOfBirth); }
			set
			{
				_storage.SetDateTime("congo_date_of_birth", value);
				RaisePropertyChanged("DateOfBirth");
			}
		}

		public string Email
		{
			get { return _storage.GetString("danube_email", _defaults.Email); }
			set
			{
				_storage.SetString("danube_email", value);
				RaisePropertyChanged("Email");
			}
		}

		public bool HcpCodeValidated
		{
			get { return _storage.GetBoolean("congo_hcp_code_validated", _defaults.HcpCodeValidated); }
			set
			{
				_storage.SetBoolean("congo_hcp_code_validated", value);
				RaisePropertyChanged("HcpCodeValidated");
			}
		}

		public bool FmdbaHcpCodeValidated
		{
			get { return _storage.GetBoolean("hcp_fmdba_code_validated", _defaults.FmdbaHcpCodeValidated); }
			set
			{
				_storage.SetBoolean("hcp_fmdba_code_validated", value);
				RaisePropertyChanged("FmdbaHcpCodeValidated");
			}
		}

		public bool UseFixedMealAdvisor
		{
			get { return _storage.GetBoolean("use_fixed_meal_advisor", _defaults.UseFixedMealAdvisor); }
			set
			{
				_storage.SetBoolean("use_fixed_meal_advisor", value);
				RaisePropertyChanged("UseFixedMealAdvisor");
			}
		}

		public bool IsChangingAdvisorType
		{
			get { return _storage.GetBoolean("congo_is_changing_advisor_type", _defaults.IsChangingAdvisorType);}
			set
			{
				_storage.SetBoolean("congo_is_changing_advisor_type", value);
				RaisePropertyChanged("IsChangingAdvisorType");
			}
		}

		public bool RegistrationNotificationSent
		{
			get { return _storage.GetBoolean("congo_registration_notification_sent", _defaults.RegistrationNotificationSent); }
			set
			{
				_storage.SetBoolean("congo_registration_notification_sent", value);
				RaisePropertyChanged("RegistrationNotificationSent");
			}
		}

		public bool AssociationStatus
		{
			get { return _storage.GetBoolean("congo_ASSOCIATION_STATUS", _defaults.AssociationStatus); }
			set
			{
				_storage.SetBoolean("congo_ASSOCIATION_STATUS", value);
				RaisePropertyChanged("AssociationStatus");
			}
		}

		public bool ServicesSticky
		{
			get { return _storage.GetBoolean("congo_SERVICES_STICKY", _defaults.ServicesSticky); }
			set
			{
				_storage.SetBoolean("congo_SERVICES_STICKY", value);
				RaisePropertyChanged("ServicesSticky");
			}
		}

		public bool SmsDataSharingDemographicsReady
		{
			// Ready only when demographic sharing is enabled, both names contain non-whitespace
			// text, and DateOfBirth reads non-null. For example, a FirstName of a single space
			// makes this false.
			get { return SmsDataSharingDemographicsEnabled && !string.IsNullOrWhiteSpace(FirstName) && !string.IsNullOrWhiteSpace(LastName) && DateOfBirth != null; }
		}

		public bool SmsDataSharingDemographicsEnabled
		{
          get { return _storage.GetBoolean("congo_sms_data_sharing_demographics_enabled", _defaults.SmsDataSharingDemographicsEnabled); }
          set
          {
            _storage.SetBoolean("congo_sms_data_sharing_demographics_enabled", value);
            RaisePropertyChanged("SmsDataSharingDemographicsEnabled");
          }
		}

		public bool SmsDataSharingEnabled
		{
          get { return _storage.GetBoolean("congo_sms_data_sharing_enabled", _defaults.SmsDataSharingEnabled); }
          set
          {
            _storage.SetBoolean("congo_sms_data_sharing_enabled", value);
            RaisePropertyChanged("SmsDataSharingEnabled");
          }
		}

		public DateTimeWrapper CustomBgTrendStart
		{
			get { return _storage.GetDateTime("congo_custom_bg_trend_start", _defaults.CustomBgTrendStart); }
			set
			{
				_storage.SetDateTime("congo_custom_bg_trend_start", value);
				RaisePropertyChanged("CustomBgTrendStart");
			}
		}

		public DateTimeWrapper CustomBgTrendEnd
		{
			get { return _storage.GetDateTime("congo_custom_bg_trend_end", _defaults.CustomBgTrendEnd); }
			set
			{
				_storage.SetDateTime("congo_custom_bg_trend_end", value);
				RaisePropertyChanged("CustomBgTrendEnd");
			}
		}

		public DateTimeWrapper SwipedBgTrendStart
		{
			get { return _storage.GetDateTime("congo_swiped_zoomed_bg_trend_start", _defaults.SwipedZoomedBgTrendStart); }
			set
			{
				_storage.SetDateTime("congo_swiped_zoomed_bg_trend_start", value);
				RaisePropertyChanged("SwipedBgTrendStart");
			}
		}

		public DateTimeWrapper SwipedBgTrendEnd
		{
			get { return _storage.GetDateTime("congo_swiped_zoomed_bg_trend_end", _defaults.SwipedZoomedBgTrendEnd); }
			set
			{
				_storage.SetDateTime("congo_swiped_zoomed_bg_trend_end", value);
				RaisePropertyChanged("SwipedBgTrendEnd");
			}
		}

		public StructuredTestReminderType ThreeDayReminderSetting
		{
			get { return _storage.GetEnum("congo_three_day_reminder_setting", _defaults.ThreeDayReminderSetting); }
			set
			{
				_storage.SetEnum("congo_three_day_reminder_setting", value);
				RaisePropertyChanged("ThreeDayReminderSetting");
			}
		}

		public Uri ThreeDayToneUri
		{
			get { return GetDefaultToneUri("congo_three_day_tone_uri", _defaults.ThreeDayToneUri); }
			set
			{
				// The setter stores either the URI text or the "NONE" marker. GetDefaultToneUri
				// turns "NONE" back into null, which keeps a tone cleared on purpose apart from a
				// key never set, which falls back to the default.
				_storage.SetString("congo_three_day_tone_uri", value.Maybe(v => v.ToString(), "NONE"));
				RaisePropertyChanged("ThreeDayToneUri");
			}
		}

		public StructuredTestEventType TipEventType
		{
			get { return _storage.GetEnum("congo_tip_event_type", _defaults.TipEventType); }
			set
			{
				_storage.SetEnum("congo_tip_event_type", value);
				RaisePropertyChanged("TipEventType");
			}
		}

		public Uri TipToneUri
		{
			get { return GetDefaultToneUri("congo_tip_tone_uri", _defaults.TipToneUri); }
			set
			{
				_storage.SetString("congo_tip_tone_uri", value.Maybe(v => v.ToString(), "NONE"));
				RaisePropertyChanged("TipToneUri");
			}
		}

		public string TipEventSubtype
		{
			get { return _storage.GetString("congo_tip_event_subtype", _defaults.TipEventSubtype); }
			set
			{
				_storage.SetString("congo_tip_event_subtype", value);
				RaisePropertyChanged("TipEventSubtype");
			}
		}

		public TrendDateRange TrendDateRangeSelection
		{
			get { return _storage.GetEnum("congo_trend_date_range_selection", _defaults.TrendDateRangeSelection); }
			set
			{
				_storage.SetEnum("congo_trend_date_range_selection", value);
				RaisePropertyChanged("TrendDateRangeSelection");
			}
		}

		public string EncrypterBaseSeed
		{
			get { return _storage.GetString("congo_encrypter_base_seed", _defaults.EncrypterBaseSeed);}
			set
			{
				_storage.SetString("congo_encrypter_base_seed", value);
				RaisePropertyChanged("EncrypterBaseSeed");
			}
		}

		public StructuredTestReminderType TipEventReminderType
		{
			get { return _storage.GetEnum("congo_tip_event_reminder_type", _defaults.TipEventReminderType); }
			set
			{
				_storage.SetEnum("congo_tip_event_reminder_type", value);
				RaisePropertyChanged("TipEventReminderType");
			}
		}

		public DateTimeWrapper ThreeDayStartTime
		{
			get { return _storage.GetDateTime("congo_three_day_start_time", _defaults.ThreeDayStartTime); }
			set
			{
				_storage.SetDateTime("congo_three_day_start_time", value);
				RaisePropertyChanged("ThreeDayStartTime");
			}
		}

		public DateTimeWrapper AdvisorLastEnabled
		{
			get { return _storage.GetDateTime("congo_ADVISOR_LAST_ENABLED", _defaults.AdvisorLastEnabled); }
			set
			{
				 _storage.SetDateTime("congo_ADVISOR_LAST_ENABLED", value);
				 RaisePropertyChanged("AdvisorLastEnabled");
			}
		}

		public DateTimeWrapper AdvisorLastDisabled
		{
            get { return _storage.GetDateTime("congo_ADVISOR_LAST_DISABLED", _defaults.AdvisorLastDisabled); }
            set
            {
                 _storage.SetDateTime("congo_ADVISOR_LAST_DISABLED", value);
                 RaisePropertyChanged("AdvisorLastDisabled");
            }
		}

		public string MeterDeltas
		{
			get { return _storage.GetString("congo_meter_deltas", _defaults.MeterDeltas); }
			set
			{
				_storage.SetString("congo_meter_deltas", value);
				RaisePropertyChanged("MeterDeltas");
			}
		}

		public long? TimeKeeperGmt
		{
			get { return GetLongStoredAsString("congo_TIME_KEEPER_GMT", null); }
			set
			{
				// Stored as text. Setting 1234 saves "1234" and reads back 1234. Setting null
				// saves an empty string, which fails to parse and reads back as null.
				_storage.SetString("congo_TIME_KEEPER_GMT", "" + value);
				RaisePropertyChanged("TimeKeeperGmt");
			}
		}

		public long? TimeKeeperEt
		{
			get { return GetLongStoredAsString("congo_TIME_KEEPER_ET", null); }
			set
			{
                _storage.SetString("congo_TIME_KEEPER_ET", "" + value);
				RaisePropertyChanged("TimeKeeperEt");
			}
		}

		public string TimeKeeperKey
		{
		  get { return _storage.GetString("congo_TIME_KEEPER_KEY", _defaults.TimeKeeperKey); }
		  set
		  {
            _storage.SetString("congo_TIME_KEEPER_KEY", value);
			RaisePropertyChanged("TimeKeeperKey");
		  }
		}

		public TimeKeeperResetStatus TimeKeeperResetState
		{
			// Falls back to Unknown when nothing is stored, without consulting _defaults.
			get { return _storage.GetEnum("congo_SR1_TIME_KEEPER_RESET_STATE", TimeKeeperResetStatus.Unknown); }
			set
			{
				_storage.SetEnum("congo_SR1_TIME_KEEPER_RESET_STATE", value);
				RaisePropertyChanged("TimeKeeperResetState");
			}
		}

		/// <summary>
		/// Fixed cap on recipient slots. Recipients live under the numbered keys
		/// congo_data_sharing_recipients0 through congo_data_sharing_recipients9.
		/// </summary>
		public int MaxDataSharingRecipients
		{
			get
			{
				return 10;
			}
		}

		public IEnumerable<string> DataSharingRecipients
		{
			get
			{
				var recipients = new List<string>();
				for (var i = 0; i < MaxDataSharingRecipients; i++)
				{
					// Each of the ten slots is read in order, and slots that give null are
					// skipped. The returned list is therefore compacted and holds only filled
					// slots, without recording their positions.
					var recipient = _storage.GetString("congo_data_sharing_recipients" + i, _defaults.Recipient);

					//if recipient slot is free, it will return the default value, which can be null
					if (recipient != null)
						recipients.Add(recipient);
				}
				return recipients;
			}
			set
			{
				// More than ten entries are rejected before any slot is written, so storage is
				// never partly updated. value must not be null, since Count() is called on it.
				if (value.Count() > MaxDataSharingRecipients)
				{
					throw new ArgumentOutOfRangeException("Only " + MaxDataSharingRecipients + " data sharing recipients are allowed to be stored.");
				}
				// Every slot is rewritten. Entries fill slots from 0 upward and the remaining
				// slots are written with null, so assigning three recipients over five stored ones
				// clears slots 3 and 4.
				for (var i = 0; i < MaxDataSharingRecipients; i++)
				{
				  if (i < value.Count())
				  {
					_storage.SetString("congo_data_sharing_recipients" + i, value.ToList()[i]);
				  }
				  else
				  {
					_storage.SetString("congo_data_sharing_recipients" + i, null);
				  }
				}
				RaisePropertyChanged("DataSharingRecipients");
			}
		}

		public IEnumerable<LogBookEntryField> LogBookEntryFieldOrder
		{
			get
			{
				// The default order fixes how many numbered slots exist. Each slot falls back to
				// the default field's name at the same position, produced by string concatenation.
				var defaultOrder = _defaults.LogBookEntryFieldOrder.ToArray();
				var logBookEntryFields = new List<string>();
				for (var i = 0; i < defaultOrder.Length; i++)
				{
					var logBookEntryField = _storage.GetString("congo_log_book_entry_field_order" + i, defaultOrder[i] + "");

					//if logBook entry field slot is free, it will return the default value, which can be null
					if (logBookEntryField != null)
						logBookEntryFields.Add(logBookEntryField);
				}
				// Select is lazy, so EnumUtil.Parse runs on the collected names each time the
				// result is enumerated, not inside this getter.
				return logBookEntryFields.Select(EnumUtil.Parse<LogBookEntryField>);
			}
			set
			{
				var defaultOrder = _defaults.LogBookEntryFieldOrder.ToArray();
				var valueArray = value.ToArray();
				// Input longer than the default order is rejected before anything is written.
				// Shorter input leaves the trailing slots written as null.
				if (valueArray.Length > defaultOrder.Length)
				{
					throw new ArgumentOutOfRangeException("Only " + defaultOrder.Length + " log book entry fields are allowed to be stored.");
				}
				for (var i = 0; i < defaultOrder.Length; i++)
				{
					if (i < valueArray.Length)
					{
						// Fields are stored by their enum name, produced by string concatenation,
						// which is the form the getter parses back.
						_storage.SetString("congo_log_book_entry_field_order" + i, valueArray[i] + "");
					}
					else
					{
						_storage.SetString("congo_log_book_entry_field_order" + i, null);
					}
				}
				RaisePropertyChanged("LogBookEntryFieldOrder");
			}
		}

		public DateTimeWrapper FirstLaunchDate
		{
			get { return _storage.GetDateTime("congo_first_launch_date", _defaults.FirstLaunchDate); }
			set
			{
				_storage.SetDateTime("congo_first_launch_date", value);
				RaisePropertyChanged("FirstLaunchDate");
			}
		}

		public Bg LowBgTipBgThreshold
		{
			get { return new Bg(_storage.GetDecimal("congo_low_bg_tip_bg_threshold", _defaults.LowBgTipBgThreshold), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_low_bg_tip_bg_threshold", value.ValueInMgdl());
				RaisePropertyChanged("LowBgTipBgThreshold");
			}
		}

		public Bg HighBgTipBgThreshold
		{
			get { return new Bg(_storage.GetDecimal("congo_high_bg_tip_bg_threshold", _defaults.HighBgTipBgThreshold), BloodGlucoseUnit.Mgdl); }
			set
			{
				_storage.SetDecimal("congo_high_bg_tip_bg_threshold", value.ValueInMgdl());
				RaisePropertyChanged("HighBgTipBgThreshold");
			}
		}

		public string UrlAc360Website
		{
			get { return _storage.GetString("congo_URL_AC360_WEBSITE", _defaults.UrlAc360Website); }
			set
			{
				_storage.SetString("congo_URL_AC360_WEBSITE", value);
				RaisePropertyChanged("UrlAc360Website");
			}
		}

		public string UrlForgetPassword
		{
			get { return _storage.GetString("congo_URL_FORGOT_PASSWORD", _defaults.UrlForgotPassword); }
			set
			{
				_storage.SetString("congo_URL_FORGOT_PASSWORD", value);
				RaisePropertyChanged("UrlForgetPassword");
			}
		}

		public IReleaseFeatures ReleaseFeatures
		{
			get
			{
				return _releaseFeatures;
			}
			set
			{
				_releaseFeatures = value;
				RaisePropertyChanged("ReleaseFeatures");
			}
		}

		/// <summary>
		/// True while FirstLaunchDate reads null. SetFirstLaunchedIfNotSet relies on this to stamp
		/// the date only once.
		/// </summary>
		public bool IsFirstLaunch
		{
			get
			{
				return FirstLaunchDate == null;
			}
		}

		public DateTimeWrapper DiaryStartDate
		{
			// With nothing stored, the fallback is the current time at each read, so an unset
			// diary start or end date moves with the clock.
			get { return _storage.GetDateTime("euphratessr5_diary_start", DateTimeWrapper.Now); }
			set
			{
				_storage.SetDateTime("euphratessr5_diary_start", value);
				RaisePropertyChanged("DiaryStartDate");
			}
		}

		public DateTimeWrapper DiaryEndDate
		{
            get { return _storage.GetDateTime("euphratessr5_diary_end", DateTimeWrapper.Now); }
            set
            {
                _storage.SetDateTime("euphratessr5_diary_end", value);
                RaisePropertyChanged("DiaryEndDate");
            }
		}

		public DiaryDateRange SelectedDiaryDateRange
		{
            get { return _storage.GetEnum("euphratessr5_diary_date_range_selection", _defaults.DiaryDateRangeSelection); }
            set
            {
                _storage.SetEnum("euphratessr5_diary_date_range_selection", value);
                RaisePropertyChanged("SelectedDiaryDateRange");
            }
		}

		public string OpenIdApiKey
		{
		  // Like the web URLs, these identifiers and keys fall back to null, not to _defaults.
		  get { return _storage.GetString("open_id_api_key", null); }
		  set
		  {
            _storage.SetString("open_id_api_key", value);
            RaisePropertyChanged("OpenIdApiKey");
		  }
		}

		public string OpenIdRedirectUri
		{
		  get { return _storage.GetString("open_id_redirect_uri", null); }
		  set
		  {
            _storage.SetString("open_id_redirect_uri", value);
            RaisePropertyChanged("OpenIdRedirectUri");
		  }
		}

		public string OpenIdHostAccessUri
		{
		  get { return _storage.GetString("open_id_host_access_uri", null); }
		  set
		  {
            _storage.SetString("open_id_host_access_uri", value);
            RaisePropertyChanged("OpenIdHostAccessUri");
		  }
		}

        public string OpenIdHostApiManagerUri
        {
            get { return _storage.GetString("open_id_host_api_manager_uri", null); }
            set
            {
                _storage.SetString("open_id_host_api_manager_uri", value);
                RaisePropertyChanged("OpenIdHostApiManagerUri");
            }
        }

        public string OpenIdClientId
		{
		  get { return _storage.GetString("open_id_client_id", null); }
		  set
		  {
            _storage.SetString("open_id_client_id", value);
            RaisePropertyChanged("OpenIdClientId");
		  }
		}

		public string AwsCredentialClientId
		{
		  get { return _storage.GetString("aws_credential_client_id", null); }
		  set
		  {
            _storage.SetString("aws_credential_client_id", value);
            RaisePropertyChanged("AwsCredentialClientId");
		  }
		}

		public string AwsCredentialClientSecret
		{
		  get { return _storage.GetString("aws_credential_client_secret", null); }
		  set
		  {
            _storage.SetString("aws_credential_client_secret", value);
            RaisePropertyChanged("AwsCredentialClientSecret");
		  }
		}

		public string AwsKmsIdKey
		{
		  get { return _storage.GetString("aws_kms_id_key", null); }
		  set
		  {
            _storage.SetString("aws_kms_id_key", value);
            RaisePropertyChanged("AwsKmsIdKey");
		  }
		}

		public UserSettings(UserSettingsDefaults defaults, IUserSettingsStorage storage
			, IConfigurationManager configurationManager, IApplicationMetadata version, Insulins insulins, ITinyMessengerHub messengerHub)
		{
			_defaults = defaults;
			_storage = storage;
			_appMetadata = version;
			_insulins = insulins;
			_messengerHub = messengerHub;
			_configurationManager = configurationManager;

			// All collaborators are assigned before the configuration manager receives this
			// instance, because ConfigureDefaultUserSettingsValues may read or write properties
			// that depend on _storage, _defaults and the other fields.
			_configurationManager.ConfigureDefaultUserSettingsValues(this);
		}

		public Bg GetThreeDayBgTargetLow(bool isPreEvent)
		{
			// With three-day ranges on, isPreEvent selects the pre- or post-event low target;
			// otherwise the general BgTargetLow serves both.
			if (ThreeDayRangesEnabled)
				return isPreEvent ? BgTargetPreLow : BgTargetPostLow;

			return BgTargetLow;
		}

		public Bg GetThreeDayBgTargetHigh(bool isPreEvent)
		{
			// Same choice as GetThreeDayBgTargetLow, applied to the high targets.
			if (ThreeDayRangesEnabled)
				return isPreEvent ? BgTargetPreHigh : BgTargetPostHigh;

			return BgTargetHigh;
		}

		public Time GetLastTipEventTime(StructuredTestEventType type)
		{
			// EXERCISE and INSULIN have their own keys. Every other type, MEAL included, reads the
			// shared congo_tip_event_time key.
			switch (type)
			{
				case StructuredTestEventType.EXERCISE:
					return _storage.GetTime("congo_tip_exercise_event_time", _defaults.TipExerciseEventTime);
				case StructuredTestEventType.INSULIN:
					return _storage.GetTime("congo_tip_insulin_event_time", _defaults.TipInsulinEventTime);
				default:
					return _storage.GetTime("congo_tip_event_time", _defaults.TipEventTime);
			}
		}

		public void SetLastTipEventTime(StructuredTestEventType type, Time eventTime)
		{
			// Only EXERCISE, INSULIN and MEAL are written; any other type leaves storage
			// unchanged.
			switch (type)
			{
				case StructuredTestEventType.EXERCISE:
					 _storage.SetTime("congo_tip_exercise_event_time", eventTime);
					 break;
				case StructuredTestEventType.INSULIN:
					 _storage.SetTime("congo_tip_insulin_event_time", eventTime);
					 break;
				case StructuredTestEventType.MEAL:
					 _storage.SetTime("congo_tip_event_time", eventTime);
					 break;
			}
		}

		public TimeSpan GetLastTipEventDuration(StructuredTestEventType type)
		{
			// Only EXERCISE, HIGH_BG, LOW_BG and INSULIN have stored durations. Any other type
			// falls out of the switch and reaches the ArgumentException below.
			switch (type)
			{
				case StructuredTestEventType.EXERCISE:
					return _storage.GetTimeSpan("congo_tip_exercise_event_duration", _defaults.TipExerciseEventDuration);
				case StructuredTestEventType.HIGH_BG:
					return _storage.GetTimeSpan("congo_tip_high_bg_event_duration", _defaults.TipHighBgEventDuration);
				case StructuredTestEventType.LOW_BG:
					return _storage.GetTimeSpan("congo_tip_low_bg_event_duration", _defaults.TipLowBgEventDuration);
				case StructuredTestEventType.INSULIN:
					return _storage.GetTimeSpan("congo_tip_insulin_event_duration", _defaults.TipInsulinEventDuration);
			}
			throw new ArgumentException("expected event type to be one of HighBg, LowBg, Exercise, or Insulin");
		}

		public void SetLastTipEventDuration(StructuredTestEventType type, TimeSpan eventDuration)
		{
			// Accepts the same four types as GetLastTipEventDuration. Any other type leaves
			// storage unchanged and raises no error.
			switch (type)
			{
				case StructuredTestEventType.EXERCISE:
					_storage.SetTimeSpan("congo_tip_exercise_event_duration", eventDuration);
					break;
				case StructuredTestEventType.HIGH_BG:
					_storage.SetTimeSpan("congo_tip_high_bg_event_duration", eventDuration);
					break;
				case StructuredTestEventType.LOW_BG:
					_storage.SetTimeSpan("congo_tip_low_bg_event_duration", eventDuration);
					break;
				case StructuredTestEventType.INSULIN:
					_storage.SetTimeSpan("congo_tip_insulin_event_duration", eventDuration);
					break;
			}
		}
		public Bg GetLastTipEventThreshold(StructuredTestEventType type)
		{
			// Delegates to the threshold properties, so the result is an Mgdl Bg. Types other than
			// HIGH_BG and LOW_BG throw.
			switch (type)
			{
				case StructuredTestEventType.HIGH_BG:
					return HighBgTipBgThreshold;
				case StructuredTestEventType.LOW_BG:
					return LowBgTipBgThreshold;
			}

			throw new ArgumentException("expected event type to be either HighBg or LowBg");
		}

		public void SetLastTipEventThreshold(StructuredTestEventType type, Bg eventThreshold)
		{
			// Assigns through the threshold properties, so PropertyChanged fires. Other types are
			// ignored.
			switch (type)
			{
				case StructuredTestEventType.HIGH_BG:
					HighBgTipBgThreshold = eventThreshold;
					break;
				case StructuredTestEventType.LOW_BG:
					LowBgTipBgThreshold = eventThreshold;
					break;
			}
		}

		public Time GetMealEventTime(BgEventGroup mealSubType)
		{
			// Maps the four meal groups to their stored times; any other group throws
			// ArgumentException.
			switch (mealSubType)
			{
				case BgEventGroup.Breakfast:
					return BreakfastTime;
				case BgEventGroup.Lunch:
					return LunchTime;
				case BgEventGroup.Dinner:
					return DinnerTime;
				case BgEventGroup.Bedtime:
					return Bedtime;
				default:
					throw new ArgumentException("expected valid BgEventGroup for TiP");
			}
		}

		public void ResetUnitSettings()
		{
			// BG and carb units are kept while the advisor is enabled. Calorie, weight and blood
			// pressure units are reset unconditionally, and assigning BgUnit publishes
			// BgUnitsUpdatedMessage.
			if (!AdvisorEnabled)
			{
				BgUnit = _defaults.BgUnit;
				CarbUnit = _defaults.CarbUnitSetting;
			}

			CalorieUnit = _defaults.CalorieUnitSetting;
			WeightUnit = _defaults.WeightUnitSetting;
			BloodPressureUnit = _defaults.BloodPressureUnitSetting;
		}

		/// <summary>
		/// Resets only the general targets. The pre/post targets and ThreeDayRangesEnabled are
		/// reset by ResetThreeDayTargetSettings.
		/// </summary>
		public void ResetBgTargetSettings()
		{
			// Defaults are plain mg/dL numbers, so each is wrapped as an Mgdl Bg before going
			// through the setters, which store it back with ValueInMgdl.
			BgTargetLow = new Bg(_defaults.BgTargetLow, BloodGlucoseUnit.Mgdl);
            BgTargetHigh = new Bg(_defaults.BgTargetHigh, BloodGlucoseUnit.Mgdl);
            BgTargetHypo = new Bg(_defaults.BgTargetHypo, BloodGlucoseUnit.Mgdl);
		}

		public void ResetThreeDayTargetSettings()
		{
			BgTargetPreLow = new Bg(_defaults.BgTargetPreLow, BloodGlucoseUnit.Mgdl);
			BgTargetPreHigh = new Bg(_defaults.BgTargetPreHigh, BloodGlucoseUnit.Mgdl);
			BgTargetPostLow = new Bg(_defaults.BgTargetPostLow, BloodGlucoseUnit.Mgdl);
			BgTargetPostHigh = new Bg(_defaults.BgTargetPostHigh, BloodGlucoseUnit.Mgdl);
			// ThreeDayRangesEnabled is reset along with the pre/post targets, which decides
			// whether GetThreeDayBgTargetLow/High use them afterwards.
			ThreeDayRangesEnabled = _defaults.ThreeDayRangesEnabled;
		}

		public void ResetTargetSettings()
		{
			ResetBgTargetSettings();
			ResetThreeDayTargetSettings();
		}

		/// <summary>
		/// Writes the ids straight to storage rather than through InsulinSlot1-3, so no
		/// PropertyChanged is raised for the slots.
		/// </summary>
		public void ResetInsulinsToDefault()
		{
			_storage.SetInt("congo_insulin_slot_1", _defaults.InsulinSlot1);
			_storage.SetInt("congo_insulin_slot_2", _defaults.InsulinSlot2);
			_storage.SetInt("congo_insulin_slot_3", _defaults.InsulinSlot3);
		}

		public void ResetAllSettingsExceptWebAssociation()
		{
			// AdvisorEnabled is cleared first so that ResetUnitSettings, which skips BG and carb
			// units while the advisor is on, resets those units as well. Swapping these two calls
			// would keep the user's BG and carb units.
			AdvisorEnabled = false;
			ResetUnitSettings();
			ResetTargetSettings();
			ResetInsulinsToDefault();
			// The validation flags and the fixed-meal advisor choice are cleared. Web URLs and
			// AssociationStatus are not touched.
			HcpCodeValidated = false;
			FmdbaHcpCodeValidated = false;
			UseFixedMealAdvisor = false;
		}

		public void ClearTimeKeeperSettings()
		{
			// Each setter stores an empty string, which GetLongStoredAsString fails to parse and
			// returns as null.
			TimeKeeperEt = null;
			TimeKeeperGmt = null;
		}

		public void SetFirstLaunchedIfNotSet()
		{
			if(IsFirstLaunch)
			{
				FirstLaunchDate = DateTimeWrapper.Now;
			}
		}

	  public bool ShowSetupScreen()
	  {
		// Falls back to true until SetupScreenDone stores false. Neither method raises
		// PropertyChanged.
		return _storage.GetBoolean("congo_show_setup_screen", true);
	  }

	  public void SetupScreenDone()
	  {
        _storage.SetBoolean("congo_show_setup_screen", false);
	  }

		public void SelectInsulinsBasedOnRegionAvailability()
		{
			// Looks up the insulin set allowed for the app's country. Slot by slot, any current
			// insulin missing from that slot's allowed collection is replaced with the slot's
			// default insulin, while allowed choices are kept.
			var insulinSet = InsulinConfiguration.ForCountry(_appMetadata.CountryCode);

			if (!insulinSet.Slot1.Contains(InsulinSlot1))
				InsulinSlot1 = _insulins.ForId(_defaults.InsulinSlot1);

			if (!insulinSet.Slot2.Contains(InsulinSlot2))
				InsulinSlot2 = _insulins.ForId(_defaults.InsulinSlot2);

			if (!insulinSet.Slot3.Contains(InsulinSlot3))
				InsulinSlot3 = _insulins.ForId(_defaults.InsulinSlot3);
		}

		private Uri GetDefaultToneUri(string uriKey, Uri defaultValue)
		{
			// Three outcomes: the "NONE" marker gives null, any other stored string is parsed into
			// a Uri, and nothing stored gives defaultValue. The Uri constructor throws if the
			// stored text is not an absolute URI.
			var uri = _storage.GetString(uriKey, null);

			if (uri == "NONE")
				return null;

			if (uri != null)
				return new Uri(uri);

			return defaultValue;
		}

		private long? GetLongStoredAsString(string key, long? defaultValue)
		{
			long typedValue;
			// Returns defaultValue when nothing is stored or the text is not a valid long, such as
			// an empty string or "12a". "42" parses to 42.
			return long.TryParse(_storage.GetString(key, null),out typedValue) ? typedValue : defaultValue;
		}
	}
}
