/*
 * Lists the meters stored in the registered-meter repository and lets the user act on each one.
 * The constructor leaves the list empty, so LoadData must run before anything is shown; it fills
 * Meters with one MeterInfoViewModel per stored meter. RegisterMeterCommand opens the
 * register-meter screen for a meter, identified by its MAC address. UpdateSettings resends an
 * already registered meter to the web registration client with a new opt-in choice inside a busy
 * dialog. On success it records an analytics event and updates the stored opt-in; on failure it
 * shows the same connection alert used when there is no network.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Presentation.Settings.MeterRegistration
{
    public class MeterRegistrationListViewModel : ScreenViewModel
    {
        private readonly IRegisteredMeterRepository _registeredMeterRepository;
        private readonly IMeterRegistrationClient _meterRegistrationClient;
        private readonly ISettingsNavigator _settingsNavigator;
        private readonly INetworkMonitor _networkMonitor;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IUserSettings _userSettings;
        private readonly IEventTracker _eventTracker;
        private readonly MenuViewModel _menu;
        /// <summary>
        /// Refilled wholesale by LoadData and exposed to the view only through the read-only Meters
        /// property.
        /// </summary>
        private readonly ItemTrackingObservableCollection<MeterInfoViewModel> _meters;
        
        public IReadOnlyItemTrackingCollection<MeterInfoViewModel> Meters
        {
            get { return _meters; }
        }

        public MenuViewModel Menu
        {
            get { return _menu; }
        }
        
        // Commands.
        public DelegateCommand<MeterInfoViewModel> RegisterMeterCommand { get; private set; }
        public DelegateCommand BackCommand { get; private set; }        

        public MeterRegistrationListViewModel(
            IRegisteredMeterRepository registeredMeterRepository,
            IMeterRegistrationClient meterRegistrationClient,
            ISettingsNavigator settingsNavigator,
            INetworkMonitor networkMonitor,
            IDialogBuilder dialogBuilder,
            IUserSettings userSettings,
            IEventTracker eventTracker,
            IMenuViewModelFactory menuViewModelFactory)
        {
            _registeredMeterRepository = registeredMeterRepository;
            _meterRegistrationClient = meterRegistrationClient;
            _settingsNavigator = settingsNavigator;
            _networkMonitor = networkMonitor;
            _dialogBuilder = dialogBuilder;
            _userSettings = userSettings;
            _eventTracker = eventTracker;
            _meters = new ItemTrackingObservableCollection<MeterInfoViewModel>();
            // The menu offers push-to-web, pull-from-meter and instructions, the same set the
            // other settings screens build.
            _menu = menuViewModelFactory.Create(new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions });
            RegisterMeterCommand = new DelegateCommand<MeterInfoViewModel>(RegisterMeter);
            BackCommand = new DelegateCommand(_settingsNavigator.GoBack);
        }

        public void LoadData()
        {
            var meters = _registeredMeterRepository.GetAllRegisteredMeters();
            // Each call builds new wrappers from a fresh repository read and replaces the whole
            // list; an empty repository leaves Meters empty.
            _meters.Replace(meters.Select(m => new MeterInfoViewModel(m)));
        }
        
        private void RegisterMeter(MeterInfoViewModel meterInfo)
        {
            // The target screen is identified only by the meter's MAC address, rewrapped from its
            // string form into a MacAddress.
            _settingsNavigator.ShowRegisterMeter(new MacAddress(meterInfo.MacAddress));
        }

        public async Task UpdateSettings(MeterInfoViewModel meterInfo, bool optIn)
        {
            // Only having no network is rejected up front, with no busy dialog and no request; any
            // other status goes on to try the call.
            if (_networkMonitor.GetStatus() == NetworkStatus.None)
            {
                ShowConnectionProblemDialog();
                return;
            }

            bool successfulRegistration = false;

            using (_dialogBuilder.ShowBusyDialog(AppResources.RegisteringMeterDialogTitle,
                AppResources.RegisteringMeterDialogMessage))
            {
                // Name and birth date come from the current user settings, while email and country
                // come from the meter's stored registration. ConfigureAwait(true) resumes on the
                // captured context, so the busy dialog is closed and later dialogs are shown from
                // there.
                successfulRegistration = await _meterRegistrationClient.UpdateRegistrationAsync(
                    new RegisteredUser(_userSettings.FirstName,
                        _userSettings.LastName,
                        _userSettings.DateOfBirth,
                        meterInfo.RegisteredEmail,
                        meterInfo.RegisteredCountry),
                    new RegisteredProduct(
                        meterInfo.ModelName,
                        meterInfo.MacAddress,
                        meterInfo.ModelNumber,
                        meterInfo.SerialNumber),
                    optIn).ConfigureAwait(true);
            }
            // The result is checked after the using block, so the busy dialog is gone before any
            // alert appears. If the client throws, the using block still disposes the dialog and
            // the exception reaches the caller.
            if (successfulRegistration)
            {
                _eventTracker.TrackEvent("metrics", "metrics", "meterRegistered", 1);
                // The opt-in change is recorded against the meter's registered email, not its MAC
                // address.
                _registeredMeterRepository.UpdateEmailOptIn(meterInfo.RegisteredEmail, optIn);
            }
            else
            {
                ShowConnectionProblemDialog();
            }
        }
        private void ShowConnectionProblemDialog()
        {
            _dialogBuilder.ShowAlert(
                    AppResources.MeterRegistrationFormConnectionIssueDialogTitle,
                    AppResources.MeterRegistrationFormConnectionIssueDialogMessage,
                    AppResources.OkButton);
        }
    }
}
