/*
 * Opens each screen of the settings menu, mostly by a plain start of one activity type with no
 * payload. A few methods carry data: an activation code, a meter's MacAddress, or advisor settings
 * marked NavigatedFromSettings. MeterRegistrationFinished is the only method that adds intent
 * flags or sets finishCurrentActivity, returning to the meter list with ClearTop.
 */
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Android.Presentation.Settings;
using Telvimex.AccuChekConnect.Android.Presentation.Settings.MeterRegistration;
using Telvimex.AccuChekConnect.Android.Presentation.Setup;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Web;

using AndroidContent = Android.Content;
using Telvimex.ObleVo.Android.Presentation.Settings;
using Telvimex.AccuChekConnect.Android.Presentation.AppIntro;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    /// <summary>
    /// The navigator is responsible to handle navigation between the views.
    /// </summary>
    public class SettingsNavigator : NavigatorBase, ISettingsNavigator
    {
        public SettingsNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        /// <summary>
        /// Show meal times menu.
        /// </summary>
        public void ShowMealTimes()
        {
            StartActivity(typeof(MealTimesActivity));
        }

        /// <summary>
        /// Show unit menu.
        /// </summary>
        public void ShowUnits()
        {
            StartActivity(typeof(UnitsActivity));
        }


        /// <summary>
        /// Show reminders menu.
        /// </summary>
        public void ShowReminders()
        {
            StartActivity(typeof(RemindersActivity));
        }

        /// <summary>
        /// Show reorder menu.
        /// </summary>
        public void ShowReorder()
        {
            StartActivity(typeof(ReorderSettingsActivity));
        }

        /// <summary>
        /// Show Blood Glucose menu.
        /// </summary>
        public void ShowBloodGlucose()
        {
            StartActivity(typeof(BloodGlucoseActivity));
        }

        /// <summary>
        /// Show Insulin menu.
        /// </summary>
        public void ShowInsulin()
        {
            StartActivity(typeof(InsulinActivity));
        }

        public void ShowOnlineAccounts()
        {
            // Unlike HomeNavigator.ShowOnlineAccount, this does not check whether the account type
            // selection screen is already current.
            StartActivity(typeof(AccountTypeSelectionActivity));
        }

        public void ActivateOnlineAccount(AccountActivationCode activationCode)
        {
            // Activation here opens OnlineAccountActivity directly, not the account type selection
            // screen.
            StartActivity(typeof(OnlineAccountActivity), data: activationCode);
        }

        public void ShowCreateOnlineAccount()
        {
            StartActivity(typeof(CreateOnlineAccountActivity));
        }

        public void ShowDeleteOnlineAccount()
        {
            StartActivity(typeof(DeleteOnlineAccountActivity));
        }

        public void ShowPersonalInfo()
        {
            StartActivity(typeof(PersonalInfoActivity));
        }

        public void ShowMeterRegistration()
        {
            StartActivity(typeof(MeterRegistrationListActivity));
        }

        public void MeterRegistrationFinished()
        {
            // ClearTop returns to an existing MeterRegistrationListActivity by closing the
            // registration screens above it, and finishCurrentActivity is also set for the calling
            // screen.
            var intent = new AndroidContent.Intent(Context, typeof(MeterRegistrationListActivity));
            intent.AddFlags(AndroidContent.ActivityFlags.ClearTop);
            StartActivity(intent, finishCurrentActivity: true);
        }

        public void ShowRegisterMeter(MacAddress meterMacAddress)
        {
            // The MacAddress of the chosen meter is the only payload.
            StartActivity(typeof(RegisterMeterActivity), data: meterMacAddress);
        }

        public void ShowBolusAdvisor()
        {
            // NavigatedFromSettings is set to true so AdvisorHomeActivity receives a data object
            // marking where it was opened from; this is a plain start, not the result-based start
            // that BolusNavigator.ShowAdvisorSettings uses.
            StartActivity(typeof(AdvisorHomeActivity), data: new Core.Presentation.BolusAdvisor.AdvisorSettingsHomeData { NavigatedFromSettings = true });
        }

        public void ShowSetupScreen()
        {
            // This opens without a payload and without finishCurrentActivity, unlike
            // EulaNavigator.ShowSetupScreen, which passes true and sets that flag.
            StartActivity(typeof(SetupScreenActivity));
        }

        public void ShowSmsSettings()
        {
            StartActivity(typeof(BgSmsTextActivity));
        }

        public void ShowBackupExport()
        {
            StartActivity(typeof(BackupExportActivity));
        }

        public void ShowLicenseAgreement()
        {
            StartActivity(typeof(LicenseAgreementActivity));
        }

        public void ShowPrivacyPolicy()
        {
            StartActivity(typeof(PrivacyPolicyActivity));
        }

        public void ShowInstructions()
        {
            StartActivity(typeof(InstructionsActivity));
        }

        public void ShowVersion()
        {
            StartActivity(typeof(VersionActivity));
        }

        public void ShowAppIntro()
        {
            // No payload is passed here, while EulaNavigator.ShowAppIntro passes true.
            StartActivity(typeof(AppIntroActivity));
        }

        public void ShowAnalyticsSettings()
        {
            StartActivity(typeof(AnalyticsSettingsActivity));
        }
    }
}
