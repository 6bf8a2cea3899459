/*
 * Holds string keys for an event tracker, grouped into nested static classes. Categories, Actions
 * and Labels have names that match the category, action and label parameters of
 * IEventTracker.TrackEvent, and ScreenNames holds spaced phrases for screens. DefaultLabel and
 * DefaultValue are the declared defaults of TrackEvent's optional parameters, so a call that omits
 * them sends these values. Every member is a const, so the C# compiler copies each value into the
 * code that uses it, and a changed value reaches other assemblies only after they are rebuilt.
 * Reports see the string values, not the constant names, and several of them differ.
 */
namespace Telvimex.AccuChekConnect.Core.Utilities.Analytics
{
    public static class GoogleAnalyticsKeys
    {
        /// <summary>
        /// C# requires an optional parameter's default to be a compile-time constant, and
        /// IEventTracker.TrackEvent uses this as its default label, so turning it into a static
        /// readonly field would stop that interface from compiling.
        /// </summary>
        public const string DefaultLabel = "";
        /// <summary>
        /// This is the default of TrackEvent's value parameter, so an event tracked without an
        /// explicit value reports 1; for example, TrackEvent(Categories.Ui, Actions.UiButton,
        /// Labels.MenuHelpClick) sends value 1.
        /// </summary>
        public const int DefaultValue = 1;

        /// <summary>
        /// Action keys. The text of some values also appears in other nested classes: Advisor and
        /// Metrics match Categories members, and New, Success and Failure match Labels members, so
        /// such keys are told apart only by the TrackEvent parameter they fill.
        /// </summary>
        public static class Actions
        {
            public const string Advisor = "advisor";
            public const string Analytics = "analytics";
            public const string Backup = "backup";
            public const string BgSettingsHypo = "bgSettingsHypo";
            public const string BgSmsTexts = "bgSmsTexts";
            public const string Completed = "completed";
            public const string CreateAccount = "createAccount";
            public const string DataOrder = "dataOrder";
            public const string Done = "done";
            public const string Errors = "errors";
            public const string Failure = "failure";
            public const string ForgotPassword = "forgotPassword";
            public const string Generated = "generated";
            public const string HcpCodeValidation = "hcpCodeValidation";
            public const string HighBgSettingsTargetRange = "highBgSettingsTargetRange";
            public const string InsulinBasal = "insulinBasal";
            public const string InsulinBolus = "insulinBolus";
            public const string InsulinOther = "insulinOther";
            public const string LowBgSettingsTargetRange = "lowBgSettingsTargetRange";
            public const string MealTimeBedtime = "mealTimeBedtime";
            public const string MealTimeBreakfast = "mealTimeBreakfast";
            public const string MealTimeDinner = "mealTimeDinner";
            public const string MealTimeLunch = "mealTimeLunch";
            /// <summary>
            /// The value reads meterModelNumber, which is longer than the constant's name, so
            /// search reports by the value when tracing an event back to code.
            /// </summary>
            public const string MeterModel = "meterModelNumber";
            public const string Metrics = "metrics";
            /// <summary>
            /// Sends model, a different string from MeterModel above, so the two are separate keys
            /// despite their similar names.
            /// </summary>
            public const string Model = "model";
            public const string New = "new";
            public const string PersonalInformation = "personalInformation";
            public const string RecommendationFollowed = "recommendationFollowed";
            public const string RecommendationNotFollowed = "recommendationNotFollowed";
            public const string Skipped = "skipped";            
            public const string Success = "success";
            public const string SignIn = "signIn";            
            public const string TimeBlock = "timeBlock";
            public const string UiButton = "uiButton";
            public const string UiField = "uiField";
            /// <summary>
            /// The value ends in upper-case GFX, so it does not follow the camelCase pattern of the
            /// other action values.
            /// </summary>
            public const string UiGfx = "uiGFX";
            public const string UiMenuActionbar = "uiMenuActionbar";
            public const string Units = "units";
            public const string UnitsBgUnits = "unitsBgUnits";
            public const string UnitsBloodPressure = "unitsBloodPressure";
            public const string UnitsCalorie = "unitsCalorie";
            public const string UnitsCarbohydrate = "unitsCarbohydrate";
            public const string UnitsWeight = "unitsWeight";
        }

        /// <summary>
        /// Category keys. StartUp sends startUp, which differs in case and spacing from
        /// ScreenNames.StartUp.
        /// </summary>
        public static class Categories
        {
            public const string Advisor = "advisor";
            public const string AdvisorCountCarbs = "advisorCountCarbs";
            public const string AdvisorMealDose = "advisorMealDose";
            public const string Introduction = "introduction";
            public const string Meter = "meter";
            public const string MeterPairing = "meterPairing";
            public const string Metrics = "metrics";
            public const string Reminders = "reminders";
            public const string Settings = "settings";
            public const string StartUp = "startUp";
            public const string System = "system";
            public const string Ui = "ui";
            public const string WebAccount = "webAccount";
        }

        /// <summary>
        /// Label keys. Many names shorten or reword their values: Btn becomes Button, Num becomes
        /// numberOf and the Change suffix becomes NotDefault. In the LogbookEntryPartOf pair, Tip
        /// and 3dp become TestingInPairs and ThreeDay. Match a reported label against the value,
        /// not the name.
        /// </summary>
        public static class Labels
        {
            public const string Added = "added";
            public const string EmailAdded = "emailAdded";
            public const string BolusAdvisorDisabledBecauseOfNullAdvisorSettings = "BolusAdvisorDisabledBecauseOfNullAdvisorSettings";
            public const string HomeAddBtnClick = "homeAddButtonClick";
            public const string HomeAdvisorBtnClick = "homeAdvisorButtonClick";
            public const string HomeDiaryBtnClick = "homeDiaryButtonClick";
            public const string HomeTestsBtnClick = "homeTestsButtonClick";
            public const string HomeLatestEntryClick = "homeLatestEntryClick";
            public const string HomeLatestEntryAddDetailsClick = "homeLatestEntryAddDetailsClick";
            public const string HomeBgTrendGraphClick = "homeBgTrendGraphClick";
            /// <summary>
            /// The value spells TIP in upper case inside an otherwise camelCase string.
            /// </summary>
            public const string HomeTipTableClick = "homeTIPTableClick";
            public const string HomeThreeDayGraphClick = "homeThreeDayGraphClick";
            public const string MenuHomeOrBack = "menuHomeOrBack";
            public const string MenuSettingsClick = "menuSettingsClick";
            public const string MenuHelpClick = "menuHelpClick";
            public const string MenuSyncWithMeterClick = "menuSyncWithMeterClick";
            public const string MenuSyncWithWebClick = "menuSyncWithWebClick";
            public const string MenuReorderClick = "menuReorderClick";
            public const string New = "new";
            public const string NotDefault = "notDefault";
            public const string ResetDefaults = "resetDefaults";
            public const string WizardBackBtnClick = "wizardBackButtonClick";
            public const string WizardNextBtnClick = "wizardNextButtonClick";				
            public const string AdvisorSettingsCancelBtnClick = "advisorSettingsCancelButtonClick";
            public const string AdvisorSettingsSaveBtnClick = "advisorSettingsSaveButtonClick";
            /// <summary>
            /// One label for each advisor outcome: eat, inject or do nothing, with the inject and
            /// do-nothing cases each split into CarbOnly, BgOnly and CarbBg variants.
            /// </summary>
            public const string AdvisorRecommendationEat = "advisorRecommendationEat";
            public const string AdvisorRecommendationInjectCarbOnly = "advisorRecommendationInjectCarbOnly";
            public const string AdvisorRecommendationInjectBgOnly = "advisorRecommendationInjectBgOnly";
            public const string AdvisorRecommendationInjectCarbBg = "advisorRecommendationInjectCarbBg";
            public const string AdvisorRecommendationDoNothingCarbOnly = "advisorRecommendationDoNothingCarbOnly";
            public const string AdvisorRecommendationDoNothingBgOnly = "advisorRecommendationDoNothingBgOnly";
            public const string AdvisorRecommendationDoNothingCarbBg = "advisorRecommendationDoNothingCarbBg";
            /// <summary>
            /// These advisor-prefixed values differ from Actions.RecommendationFollowed and
            /// RecommendationNotFollowed, which omit the advisor prefix.
            /// </summary>
            public const string AdvisorRecommendationFollowed = "advisorRecommendationFollowed";
            public const string AdvisorRecommendationNotFollowed = "advisorRecommendationNotFollowed";
            public const string WizardValidationSuccess = "wizardValidationSuccess";
            public const string WizardValidationFail = "wizardValidationFail";
            public const string HcpCodeValidationSuccess = "hcpCodeValidationSuccess";
            public const string HcpCodeValidationFail = "hcpCodeValidationFail";
            public const string SettingsAdvisorToggleEnabled = "settingsAdvisorToggleEnabled";
            public const string SettingsAdvisorToggleDisabled = "settingsAdvisorToggleDisabled";
            public const string SettingsAdvisorBgTargetClick = "settingsAdvisorBgTargetClick";
            /// <summary>
            /// From here through SettingsAdvisorInsulinIncrementChange, each ...Change constant
            /// sends a value ending in NotDefault. SettingsAdvisorDefaultRatiosClick, in between,
            /// sends the singular Ratio.
            /// </summary>
            public const string SettingsAdvisorBgLowTargetChange = "settingsAdvisorBgLowTargetNotDefault";
            public const string SettingsAdvisorBgHighTargetChange = "settingsAdvisorBgHighTargetNotDefault";
            public const string SettingsAdvisorMealRiseChange = "settingsAdvisorMealRiseNotDefault";
            public const string SettingsAdvisorDefaultRatiosClick = "settingsAdvisorDefaultRatioClick";
            public const string SettingsAdvisorAdvancedOptionsClick = "settingsAdvisorAdvancedOptionsClick";
            public const string SettingsAdvisorInsulinTypeChange = "settingsAdvisorInsulinTypeNotDefault";
            public const string SettingsAdvisorOffsetTimeChange = "settingsAdvisorOffsetTimeNotDefault";
            public const string SettingsAdvisorActingTimeChange = "settingsAdvisorActingTimeNotDefault";
            public const string SettingsAdvisorInsulinIncrementChange = "settingsAdvisorInsulinIncrementNotDefault";
            public const string NumTimeblocksConfigured = "numberOfTimeblocksConfigured";
            public const string NumExercisesConfigured = "numberOfExercisesConfigured";
            public const string NumHealthStatesConfigured = "numberOfHealthStatesConfigured";
            /// <summary>
            /// Integrity failure labels; the Regression constant sends a value ending in
            /// RegressionTests.
            /// </summary>
            public const string ApplicationIntegrityFailedCrc = "applicationIntegrityFailedCrc";
            public const string ApplicationIntegrityFailedRegression = "applicationIntegrityFailedRegressionTests";
            public const string WebAssociationSuccess = "webAssociationSuccess";
            public const string PairMeterStartBtnClick = "pairMeterStartButtonClick";
            /// <summary>
            /// The value inserts With, giving pairedWithPreviouslyPairedMeter.
            /// </summary>
            public const string PairedPreviouslyPairedMeter = "pairedWithPreviouslyPairedMeter";
            public const string MeterAutoSendEnabled = "meterAutoSendEnabled";
            public const string MeterSyncTimeEnabled = "meterSyncTimeEnabled";
            /// <summary>
            /// The value adds Detected to the name, giving meterRtcFailureDetected.
            /// </summary>
            public const string MeterRtcFailure = "meterRtcFailureDetected";            
            public const string TipTestStarted = "tipTestStarted";
            public const string TipTestStoppedByUser = "tipTestStoppedByUser";
            public const string TipTestCompleted = "tipTestCompleted";
            public const string ThreeDayTestStarted = "threeDayTestStarted";
            public const string ThreeDayTestStoppedByUser = "threeDayTestStoppedByUser";
            public const string ThreeDayTestCompleted = "threeDayTestCompleted";
            /// <summary>
            /// One label for each kind of content a saved logbook entry can include, from BG and
            /// meal size through photos.
            /// </summary>
            public const string LogbookEntrySavedWithBg = "logbookEntrySavedWithBg";
            public const string LogbookEntrySavedWithBgFlag = "logbookEntrySavedWithBgFlag";
            public const string LogbookEntrySavedWithMealSize = "logbookEntrySavedWithMealSize";
            public const string LogbookEntrySavedWithCarbs = "logbookEntrySavedWithCarbs";
            public const string LogbookEntrySavedWithCalories = "logbookEntrySavedWithCalories";
            public const string LogbookEntrySavedWithEnergyLevel = "logbookEntrySavedWithEnergyLevel";
            public const string LogbookEntrySavedWithExercise = "logbookEntrySavedWithExercise";
            public const string LogbookEntrySavedWithInsulin = "logbookEntrySavedWithInsulin";
            public const string LogbookEntrySavedWithMedication = "logbookEntrySavedWithMedication";
            public const string LogbookEntrySavedWithHealthState = "logbookEntrySavedWithHealthState";
            public const string LogbookEntrySavedWithBloodPressure = "logbookEntrySavedWithBloodPressure";
            public const string LogbookEntrySavedWithWeight = "logbookEntrySavedWithWeight";
            public const string LogbookEntrySavedWithNotes = "logbookEntrySavedWithNotes";
            public const string LogbookEntrySavedWithPhotos = "logbookEntrySavedWithPhotos";
            public const string LogbookEntryPartOfTip = "logbookEntryPartOfTestingInPairsTest";
            public const string LogbookEntryPartOf3dp = "logbookEntryPartOfThreeDayTest";
            public const string BgValueReceivedFromMeter = "bgValueReceivedFromMeter";
            public const string MeterRegistered = "meterRegistered";
            public const string UpgradeSuccess = "upgradeSuccess";
            public const string UpgradeFailure = "upgradeFailure";
            /// <summary>
            /// Success and Failure repeat the strings of the Actions members with the same names.
            /// </summary>
            public const string Success = "success";
            public const string Failure = "failure";
            public const string Disabled = "disabled";
            public const string Enabled = "enabled";
            /// <summary>
            /// Sends only unknown; unlike the constant name, the value itself does not mention a
            /// meter.
            /// </summary>
            public const string UnknownMeterModel = "unknown";
            public const string NoMeterFound = "noMeterFound";
            public const string Edited = "edited";
            public const string Online = "online";
            public const string Offline = "offline";
        }

        /// <summary>
        /// Screen names are title-case phrases with spaces, unlike the camelCase keys above, and
        /// some differ from their names: OneButton becomes 1-Button and UsMeter becomes Guide Me.
        /// </summary>
        public static class ScreenNames
        {
            public const string IntroductionAutoTransferBGData = "Introduction Auto-Transfer BG Data";
            public const string IntroductionHelpWithBG = "Introduction Help with BG";
            public const string IntroductionBolusAdvisor = "Introduction Bolus Advisor";
            public const string IntroductionDiaryWithPictures = "Introduction Diary with Pictures";
            public const string IntroductionDataSharingAndViewing = "Introduction Data Sharing and Viewing";

            /// <summary>
            /// Meter pairing screens, declared from meter selection through pairing and PIN entry
            /// to the success, failure and summary screens.
            /// </summary>
            public const string MeterPairSelectMeter = "Meter Pair Select Meter";
            public const string MeterPairOneButtonStartPairing = "Meter Pair 1-Button Start Pairing";
            public const string MeterPairOneButtonEnterPIN = "Meter Pair 1-Button Enter PIN";
            public const string MeterPairUsMeterStartPairing = "Meter Pair Guide Me Start Pairing";
            public const string MeterPairUsMeterEnterPIN = "Meter Pair Guide Me Enter PIN";
            public const string MeterPairSuccess = "Meter Pair Success";
            public const string MeterPairFailure = "Meter Pair Failure";
            public const string MeterPairMeterSummary = "Meter Pair Meter Summary";
            /// <summary>
            /// Start Up here is a screen name, a different string from Categories.StartUp, which
            /// sends startUp.
            /// </summary>
            public const string StartUp = "Start Up";
        }
    }
}
