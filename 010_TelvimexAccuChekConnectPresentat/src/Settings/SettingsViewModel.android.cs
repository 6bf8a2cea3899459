/*
 * Android half of the settings view model: builds the command objects the settings screen binds
 * to. Each command wraps a method group, so executing it calls straight into the navigator, the
 * pairing view model or this class. Nothing runs while the commands are built; navigation happens
 * only when a bound item executes its command.
 */
using Telvimex.AccuChekConnect.Core;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public partial class SettingsViewModel
    {
        /// <summary>
        /// Each settings item opens its screen through the settings navigator; pairing a meter goes
        /// through the Bluetooth pairing view model, which turns Bluetooth on first.
        /// </summary>
        private void InitializeCommands()
        {
            // Each method group binds the object held in the field at this moment, so
            // _settingsNavigator must already be assigned before this runs. Assigning a new
            // navigator afterwards leaves these commands calling the old one.
            ShowMealTimesCommand = new DelegateCommand(_settingsNavigator.ShowMealTimes);
            ShowUnitsCommand = new DelegateCommand(_settingsNavigator.ShowUnits);
            ShowRemindersCommand = new DelegateCommand(_settingsNavigator.ShowReminders);
            ShowBloodGlucoseCommand = new DelegateCommand(_settingsNavigator.ShowBloodGlucose);
            ShowInsulinCommand = new DelegateCommand(_settingsNavigator.ShowInsulin);
            ShowOnlineAccountsCommand = new DelegateCommand(_settingsNavigator.ShowOnlineAccounts);
            ShowPairMeterCommand = new DelegateCommand(_bluetoothPairingViewModel.ShowPairMeter);
            ShowPersonalInfoCommand = new DelegateCommand(_settingsNavigator.ShowPersonalInfo);
            // Unlike its neighbours, this command wraps a method of this view model rather than
            // one of the navigator.
            ShowMeterRegistrationCommand = new DelegateCommand(ShowMeterRegistration);
            ShowBolusAdvisorCommand = new DelegateCommand(_settingsNavigator.ShowBolusAdvisor);
            ShowSetupCommand = new DelegateCommand(_settingsNavigator.ShowSetupScreen);
            ShowSmsCommand = new DelegateCommand(_settingsNavigator.ShowSmsSettings);
            ShowAnalyticsCommand = new DelegateCommand(_settingsNavigator.ShowAnalyticsSettings);
            ShowBackupExportCommand = new DelegateCommand(_settingsNavigator.ShowBackupExport);
            ShowReorderCommand = new DelegateCommand(_settingsNavigator.ShowReorder);
            ShowPrivacyPolicyCommand = new DelegateCommand(_settingsNavigator.ShowPrivacyPolicy);
            ShowLicenseAgreementCommand = new DelegateCommand(_settingsNavigator.ShowLicenseAgreement);
            ShowInstructionsCommand = new DelegateCommand(_settingsNavigator.ShowInstructions);
            ShowVersionCommand = new DelegateCommand(_settingsNavigator.ShowVersion);
            ShowAppIntroCommand = new DelegateCommand(_settingsNavigator.ShowAppIntro);
        }
    }
}
