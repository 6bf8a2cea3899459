/*
 * Describes the user's persisted preferences and app state as one contract: measurement targets,
 * meal and bed times, three insulin slots, reminder and tip options, profile fields, date ranges
 * for trends and the diary, time-keeper values and service endpoints. It also raises
 * property-change notifications through INotifyPropertyChanged and carries display units through
 * IDisplayUnits, so binders can observe changes to these values. Most values are plain get/set
 * properties, while the Reset and Save methods act on groups of settings.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Telvimex.AccuChekConnect.Core.Configuration;
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public interface IUserSettings : IDisplayUnits, INotifyPropertyChanged
    {
        /// <summary>
        /// Read-only here; AcceptEula is the only EULA-related mutator this interface offers.
        /// </summary>
        bool HasAcceptedEula { get; }
        bool AdvisorEnabled { get; set; }
        bool AnalyticsEnabled { get; set; }
        void SaveDefaultAnalyticsStatus();
        bool HasAddedAnEntry { get; set; }
        PictureUploadSettings PictureUploadMethod { get; set; }
        MealInfo DefaultMealType { get; set; }
        /// <summary>
        /// Nullable, unlike DefaultMealType, so callers must handle the case where no slot value is
        /// present.
        /// </summary>
        InsulinSlotType? DefaultInsulinSlot { get; set; }
        Bg BgTargetHypo { get; set; }
        Bg BgTargetLow { get; set; }
        Bg BgTargetHigh { get; set; }
        /// <summary>
        /// The Pre and Post targets come in low/high pairs alongside the general Low/High pair and
        /// Hypo; nothing in this interface requires a low to stay below its high.
        /// </summary>
        Bg BgTargetPreLow { get; set; }
        void SaveDefaultDisplayUnits();
        Bg BgTargetPreHigh { get; set; }
        Bg BgTargetPostLow { get; set; }
        Bg BgTargetPostHigh { get; set; }
        /// <summary>
        /// Unlike the Pre/Post properties, these take isPreEvent and have no setters, so callers
        /// can only read them.
        /// </summary>
        Bg GetThreeDayBgTargetLow(bool isPreEvent);
        Bg GetThreeDayBgTargetHigh(bool isPreEvent);
        Time BreakfastTime { get; set; }
        Time LunchTime { get; set; }
        Time DinnerTime { get; set; }
        Time Bedtime { get; set; }
        InsulinType InsulinSlot1 { get; set; }
        /// <summary>
        /// Get-only, next to the settable InsulinSlot1; ResetInsulinsToDefault and
        /// SelectInsulinsBasedOnRegionAvailability are the interface's bulk ways to change the
        /// three slots.
        /// </summary>
        int DefaultInsulinSlot1Id { get; }
        InsulinType InsulinSlot2 { get; set; }
        InsulinType InsulinSlot3 { get; set; }
        bool ThreeDayRangesEnabled { get; set; }
        int ThreeDayToastCount { get; set; }
        bool ThreeDayVibrateEnabled { get; set; }
        bool ThreeDaySnoozeEnabled { get; set; }
        bool TipVibrateEnabled { get; set; }
        bool TipSnoozeEnabled { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        DateTimeWrapper DateOfBirth { get; set; }
        string Email { get; set; }
        bool HcpCodeValidated { get; set; }
        bool FmdbaHcpCodeValidated { get; set; }
        bool UseFixedMealAdvisor { get; set; }
        bool IsChangingAdvisorType { get; set; }
        void AcceptEula();
        /// <summary>
        /// The tip getters and setters below are keyed by StructuredTestEventType, so each event
        /// type can hold its own time, duration and threshold.
        /// </summary>
        Time GetLastTipEventTime(StructuredTestEventType type);
        void SetLastTipEventTime(StructuredTestEventType type, Time eventTime);
        TimeSpan GetLastTipEventDuration(StructuredTestEventType type);
        void SetLastTipEventDuration(StructuredTestEventType type, TimeSpan eventDuration);
        Bg GetLastTipEventThreshold(StructuredTestEventType type);
        void SetLastTipEventThreshold(StructuredTestEventType type, Bg eventThreshold);
        /// <summary>
        /// Read by BgEventGroup; the interface has no matching setter.
        /// </summary>
        Time GetMealEventTime(BgEventGroup mealSubType);
        bool RegistrationNotificationSent { get; set; }
        bool AssociationStatus { get; set; }
        bool ServicesSticky { get; set; }
        bool SmsDataSharingEnabled { get; set; }
        bool SmsDataSharingDemographicsEnabled { get; set; }
        /// <summary>
        /// Get-only, next to the settable SmsDataSharingDemographicsEnabled flag.
        /// </summary>
        bool SmsDataSharingDemographicsReady { get; }
        /// <summary>
        /// Start and end dates come in pairs here and for the diary; the interface does not enforce
        /// that a start precedes its end.
        /// </summary>
        DateTimeWrapper CustomBgTrendStart { get; set; }
        DateTimeWrapper CustomBgTrendEnd { get; set; }
        DateTimeWrapper SwipedBgTrendStart { get; set; }
        DateTimeWrapper SwipedBgTrendEnd { get; set; }
        void ResetUnitSettings();
        void ResetBgTargetSettings();
        void ResetThreeDayTargetSettings();
        void ResetTargetSettings();
        void ResetInsulinsToDefault();
        void SelectInsulinsBasedOnRegionAvailability();
        StructuredTestReminderType ThreeDayReminderSetting { get; set; }
        Uri ThreeDayToneUri { get; set; }
        Uri TipToneUri { get; set; }
        StructuredTestEventType TipEventType { get; set; }
        string TipEventSubtype { get; set; }
        TrendDateRange TrendDateRangeSelection { get; set; }
        void ResetAllSettingsExceptWebAssociation();
        string EncrypterBaseSeed { get; set; }
        StructuredTestReminderType TipEventReminderType { get; set; }
        /// <summary>
        /// IsFirstLaunch is read-only; SetFirstLaunchedIfNotSet is the only mutator offered for it,
        /// and FirstLaunchDate is a separate settable value.
        /// </summary>
        bool IsFirstLaunch { get; }
        void SetFirstLaunchedIfNotSet();
        TimeKeeperResetStatus TimeKeeperResetState { get; set; }
        DateTimeWrapper ThreeDayStartTime { get; set; }
        /// <summary>
        /// A method rather than a property; SetupScreenDone is its paired mutator.
        /// </summary>
        bool ShowSetupScreen();
        void SetupScreenDone();
        DateTimeWrapper AdvisorLastEnabled { get; set; }
        DateTimeWrapper AdvisorLastDisabled { get; set; }
        string MeterDeltas { get; set; }
        /// <summary>
        /// Nullable longs, so an absent time-keeper value can be told apart from zero.
        /// </summary>
        long? TimeKeeperGmt { get; set; }
        long? TimeKeeperEt { get; set; }
        string TimeKeeperKey { get; set; }
        void ClearTimeKeeperSettings();
        string WebUrl { get; set; }
        string WebBrowserUrl { get; set; }
        string RegistrationUrl { get; set; }
        string ActivationUrl { get; set; }
        string RetirementUrl { get; set; }
        string GoogleAnalyticsAndroid { get; set; }
        string GoogleAnalyticsiOS { get; set; }
        bool ValidateSSL { get; set; }
        IReleaseFeatures ReleaseFeatures { get; set; }
        /// <summary>
        /// A get-only count beside the settable DataSharingRecipients sequence; the interface
        /// itself does not stop a setter from passing more entries than this.
        /// </summary>
        int MaxDataSharingRecipients { get; }
        IEnumerable<string> DataSharingRecipients { get; set; }
        /// <summary>
        /// Holds LogBookEntryField values. Aliases in that enum share numbers, so an ordering can
        /// only distinguish the underlying values, not the alias names.
        /// </summary>
        IEnumerable<LogBookEntryField> LogBookEntryFieldOrder { get; set; }
        DateTimeWrapper DiaryStartDate { get; set; }
        DateTimeWrapper DiaryEndDate { get; set; }
        DiaryDateRange SelectedDiaryDateRange { get; set; }
        DateTimeWrapper FirstLaunchDate { get; set; }
        string OpenIdApiKey { get; set; }
        string OpenIdRedirectUri { get; set; }
        string OpenIdHostAccessUri { get; set; }
        string OpenIdHostApiManagerUri { get; set; }
        string OpenIdClientId { get; set; }
        string AwsCredentialClientId { get; set; }
        string AwsCredentialClientSecret { get; set; }
        string AwsKmsIdKey { get; set; }
        Bg LowBgTipBgThreshold { get; set; }
        Bg HighBgTipBgThreshold { get; set; }
        string UrlAc360Website { get; set; }
        string UrlForgetPassword { get; set; }
    }
}
