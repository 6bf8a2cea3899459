/*
 * Backs the top-level settings screen, which mainly exposes commands that open the individual
 * settings screens through the settings navigator. The Bluetooth flags are read from the Bluetooth
 * status service on every access rather than cached. The screen's menu is built once in the
 * constructor with the push-to-web, pull-from-meter and instructions items. Meter registration is
 * reported as unavailable through CanRegisterMeter.
 */
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public partial class SettingsViewModel : ScreenViewModel
    {
        private readonly IBluetoothStatus _bluetoothStatus;
        private readonly ISettingsNavigator _settingsNavigator;
        private readonly IRegisteredMeterRepository _registeredMeterRepository;
        private readonly IBluetoothPairingViewModel _bluetoothPairingViewModel;

        public MenuViewModel MenuViewModel { get; }

        // Commands.
        public ICommand ShowMealTimesCommand { get; private set; }
        public ICommand ShowUnitsCommand { get; private set; }
        public ICommand ShowRemindersCommand { get; private set; }
        public ICommand ShowBloodGlucoseCommand { get; private set; }
        public ICommand ShowInsulinCommand { get; private set; }
        public ICommand ShowOnlineAccountsCommand { get; private set; }
        public ICommand ShowPairMeterCommand { get; private set; }
        public ICommand ShowPersonalInfoCommand { get; private set; }
        public ICommand ShowMeterRegistrationCommand { get; private set; }
        public ICommand ShowBolusAdvisorCommand { get; private set; }
        public ICommand ShowSetupCommand { get; private set; }
        public ICommand ShowSmsCommand { get; private set; }
        public ICommand ShowAnalyticsCommand { get; private set; }
        public ICommand ShowBackupExportCommand { get; private set; }
        public ICommand ShowReorderCommand { get; private set; }
        public ICommand ShowPrivacyPolicyCommand { get; private set; }
        public ICommand ShowLicenseAgreementCommand { get; private set; }
        public ICommand ShowInstructionsCommand { get; private set; }
        public ICommand ShowVersionCommand { get; private set; }
        public ICommand ShowAppIntroCommand { get; private set; }

        public bool IsBluetoothAllowed
        {
            // Read on every get with no caching, so each binding read gets the current permission
            // state.
            get { return _bluetoothStatus.IsBluetoothAllowed; }
        }

        public bool IsBluetoothEnabled
        {
            // Read through on every get, like IsBluetoothAllowed, so it reflects whether Bluetooth
            // is currently switched on.
            get { return _bluetoothStatus.IsBluetoothEnabled; }
        }

        public bool CanRegisterMeter
        {
            get
            {
                // Meter registration through the app is disabled.
                return false;
            }
        }
        
        public SettingsViewModel(
            ISettingsNavigator settingsNavigator,
            IBluetoothStatus bluetoothStatus,
            IRegisteredMeterRepository registeredMeterRepository,
            IMenuViewModelFactory menuViewModelFactory,
            IBluetoothPairingViewModel bluetoothPairingViewModel)
        {
            _settingsNavigator = settingsNavigator;
            _bluetoothStatus = bluetoothStatus;
            _registeredMeterRepository = registeredMeterRepository;
            _bluetoothPairingViewModel = bluetoothPairingViewModel;

            // The command properties start out null and are set by InitializeCommands, which runs
            // before the menu is built and before the constructor returns.
            InitializeCommands();

            // The menu items match those on the other settings screens.
            this.MenuViewModel = menuViewModelFactory.Create(new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions });
        }

        public bool HasRegisteredMeters()
        {
            return false;
        }

        private void ShowMeterRegistration()
        {
        }
    }
}
