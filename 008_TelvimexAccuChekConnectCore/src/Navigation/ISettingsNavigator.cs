/*
 * Navigation from the settings screen to each settings page, to online account creation,
 * activation and deletion, to meter registration, to the bolus advisor and backup, and to the
 * legal and information pages.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface ISettingsNavigator : IBaseNavigator
    {
        void ShowMealTimes();
        void ShowUnits();
        void ShowReminders();
        void ShowReorder();
        void ShowBloodGlucose();
        void ShowInsulin();
        void ShowOnlineAccounts();
        void ActivateOnlineAccount(AccountActivationCode activationCode);
        void ShowCreateOnlineAccount();
        void ShowDeleteOnlineAccount();
        void ShowPersonalInfo();
        void ShowMeterRegistration();
        void MeterRegistrationFinished();
        /// <summary>
        /// Unlike ShowMeterRegistration, this is given the MacAddress of the meter to register.
        /// </summary>
        void ShowRegisterMeter(MacAddress meterMacAddress);
        void ShowBolusAdvisor();
        void ShowSetupScreen();
        void ShowSmsSettings();
        void ShowBackupExport();
        void ShowLicenseAgreement();
        void ShowPrivacyPolicy();
        void ShowInstructions();
        void ShowVersion();
        void ShowAppIntro();
        void ShowAnalyticsSettings();
    }
}
