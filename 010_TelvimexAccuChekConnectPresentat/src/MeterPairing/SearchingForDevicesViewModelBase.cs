/*
 * Drives the search-and-pair screen. StartSearching subscribes to the comms handler and the
 * no-devices timer, then starts a Bluetooth scan and the timer. Discovered devices are marshalled
 * to the UI thread, de-duplicated by MAC address and listed in DevicesFound. Choosing one writes
 * its MAC address into PairingOptions and asks the comms handler to pair; completion or failure
 * events then route to the finished or failure screen. If the timer expires with an empty list,
 * scanning stops and a dialog offers to search again or go back. IsSearching guards start and
 * stop, so subscriptions are added and removed once per cycle.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Newtonsoft.Json;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public abstract class SearchingForDevicesViewModelBase : ScreenViewModel,
        IAcceptData<PairingOptions>, ISerializeState
    {
        private readonly ICommsHandler _commsHandler;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IPairingNavigator _pairingNavigator;
        private readonly INoDevicesFoundTimer _noDevicesFoundTimer;
        private readonly IMainDispatcher _dispatcher;
        private readonly IEventTracker _eventTracker;
        /// <summary>
        /// MAC address strings already listed, so repeated discoveries of the same meter add only
        /// one row.
        /// </summary>
        private readonly HashSet<string> _deviceIdentifiers = new HashSet<string>();
        private readonly ObservableCollection<BluetoothDeviceInfoViewModel> _devicesFound = new ObservableCollection<BluetoothDeviceInfoViewModel>();
        /// <summary>
        /// -1 means nothing has been chosen yet; PairWithDevice sets it to the tapped index.
        /// </summary>
        private int _selectedMeterIndex = -1;
        /// <summary>
        /// Arrives through SetData or a JSON restore. PairWithDevice writes the chosen MAC address
        /// into it before it is passed on to the finished screen, or back through GoBack.
        /// </summary>
        private PairingOptions _pairingOptions;
        private bool _isSearching;
        private bool _isPairing;

        protected abstract string GetInstructionsText();

        public bool IsSearching
        {
            get { return _isSearching; }
            private set { RaiseAndSetIfChanged(ref _isSearching, value); }
        }

        public bool IsPairing
        {
            get { return _isPairing; }
            private set { RaiseAndSetIfChanged(ref _isPairing, value); }
        }

        public ObservableCollection<BluetoothDeviceInfoViewModel> DevicesFound
        {
            get { return _devicesFound; }
        }

        public int SelectedMeterIndex
        {
            get { return _selectedMeterIndex; }
            private set { RaiseAndSetIfChanged(ref _selectedMeterIndex, value); }
        }

        public ICommand PairCommand { get; private set; }
        public ICommand BackCommand { get; private set; }

        public string NavigationTitleText
        {
            get { return AppResources.SettingsPair; }
        }

        public string InstructionsText
        {
            get { return GetInstructionsText(); }
        }

        public string StartButtonText { get { return AppResources.StartButton; } }
        public string BackButtonText { get { return AppResources.BackButton; } }

        protected SearchingForDevicesViewModelBase(ICommsHandler commsHandler, 
            IDialogBuilder dialogBuilder, 
            IPairingNavigator pairingNavigator,
            INoDevicesFoundTimer noDevicesFoundTimer,
            IMainDispatcher dispatcher,
            IEventTracker eventTracker)
        {
            _commsHandler = commsHandler;
            _dialogBuilder = dialogBuilder;
            _pairingNavigator = pairingNavigator;
            _noDevicesFoundTimer = noDevicesFoundTimer;
            _dispatcher = dispatcher;
            _eventTracker = eventTracker;

            PairCommand = new DelegateCommand<int>(PairWithDevice);
            BackCommand = new DelegateCommand(Back);
        }

        /// <summary>
        /// Returns at once if a search is already running, so handlers are never attached twice.
        /// Subscriptions are made before StartScanning, so events raised as soon as scanning starts
        /// still reach this screen.
        /// </summary>
        public void StartSearching()
        {
            if (IsSearching)
            {
                return;
            }

            IsSearching = true;
            RegisterEventHandlers();
            _commsHandler.StartScanning();
            _noDevicesFoundTimer.Start();
        }

        /// <summary>
        /// Stops the scan and detaches all four handlers, including the timer's, so a later expiry
        /// is ignored here.
        /// </summary>
        public void StopSearching()
        {
            if (!IsSearching)
            {
                return;
            }

            IsSearching = false;
            _commsHandler.StopScanning();
            UnregisterEventHandlers();
        }

        public void SetData(PairingOptions data)
        {
            _pairingOptions = data;
        }

        private void Back()
        {
            StopSearching();
            _pairingNavigator.GoBack(_pairingOptions);
        }

        /// <summary>
        /// deviceIndex comes from the PairCommand parameter and indexes DevicesFound directly.
        /// _pairingOptions has to be set by this point, because the MAC address is written into it.
        /// </summary>
        private void PairWithDevice(int deviceIndex)
        {
            Logger.Log<SearchingForDevicesViewModelBase>("Attempting to pair with device at index: " + deviceIndex);

            SelectedMeterIndex = deviceIndex;
            IsPairing = true;

            var meterInfo = DevicesFound[deviceIndex];
            _pairingOptions.MacAddress = meterInfo.MacAddress;

            _eventTracker.TrackEvent(
                    "metrics",
                    "metrics",
                    "pairMeterStartButtonClick",
                    1);

            _commsHandler.PairMeter(meterInfo.MacAddress);
        }

        /// <summary>
        /// Can arrive off the UI thread. The analytics event is sent right away, while stopping the
        /// search and showing the failure screen are dispatched to the UI thread. When the device
        /// info says no meter was found, the label is noMeterFound instead of a model number.
        /// </summary>
        void CommsHandler_PairingFailed(object sender, DeviceInfoEventArgs e)
        {
            
            var meterName = e.DeviceInfo.WasMeterFound ? e.DeviceInfo.ModelNumber : "noMeterFound";
            TrackMeterPairingEvent("failure", meterName);
            _dispatcher.Invoke(() =>
                {
                    StopSearching();
                    _pairingNavigator.ShowPairingFailure();
                });
        }

        /// <summary>
        /// Only the handlers are detached here, not the scan. IsSearching stays true, so a later
        /// Dispose still calls StopSearching.
        /// </summary>
        void CommsHandler_PairingCompleted(object sender, DeviceInfoEventArgs e)
        {
            _dispatcher.Invoke(() =>
                {
                    TrackMeterPairingEvent("success", e.DeviceInfo.ModelNumber);
                    UnregisterEventHandlers();
                    _pairingNavigator.ShowPairingFinished(_pairingOptions);
                });
        }

        /// <summary>
        /// The row is built on the calling thread and added on the UI thread, because DevicesFound
        /// is bound to the view.
        /// </summary>
        void CommsHandler_DeviceDiscovered(object sender, DeviceInfoEventArgs e)
        {
            var deviceViewModel = new BluetoothDeviceInfoViewModel
                                      {
                                          MacAddress = e.DeviceInfo.MacAddress,
                                          Name = e.DeviceInfo.Name,
                                          SerialNumber = e.DeviceInfo.SerialNumber,
                                          ModelNumber = e.DeviceInfo.ModelNumber
                                      };
            _dispatcher.Invoke(() =>
                {
                    AddDevice(deviceViewModel);
                });
        }

        /// <summary>
        /// Only reached through the dispatcher, so the set and the list are touched from one
        /// thread. Example: discoveries with MAC values A, A, B leave two rows.
        /// </summary>
        private void AddDevice(BluetoothDeviceInfoViewModel deviceInfoViewModel)
        {
            if (_deviceIdentifiers.Contains(deviceInfoViewModel.MacAddress.Value))
            {
                return;
            }

            _deviceIdentifiers.Add(deviceInfoViewModel.MacAddress.Value);
            _devicesFound.Add(deviceInfoViewModel);
        }

        /// <summary>
        /// Detaches itself first, so each search cycle reacts to the timer only once. If any device
        /// has been listed by then, nothing else happens and scanning continues.
        /// </summary>
        void NoDevicesFoundTimer_Expired(object sender, System.EventArgs e)
        {
            _noDevicesFoundTimer.Expired -= NoDevicesFoundTimer_Expired;

            if (DevicesFound.Count == 0)
            {
                _dispatcher.Invoke(() =>
                    {
                        StopSearching();
                        PromptToSearchAgain();
                    });
            }
        }

        /// <summary>
        /// ConfigureAwait(true) resumes on the captured context, so GoBack and StartSearching run
        /// on the UI thread after the dialog closes.
        /// </summary>
        private async void PromptToSearchAgain()
        {
            var userWasPrompted = await _dialogBuilder.ShowConfirmOrCancelDialog(
                AppResources.NoMeterFoundTitle,
                AppResources.NoMeterFoundMessage,
                AppResources.SearchAgainButton,
                AppResources.BackButton)
                .ConfigureAwait(true);

            // Cancel is the Back button and returns to the previous step. Any other result starts
            // a new search cycle unless one is already running; that re-attaches the timer handler
            // and restarts the timer.
            if (userWasPrompted == ConfirmCancelDialogResult.Cancel)
            {
                _pairingNavigator.GoBack(_pairingOptions);
            }
            else if (!IsSearching)
            {
                StartSearching();
            }
        }

        private void RegisterEventHandlers()
        {
            _commsHandler.PairingFailed += CommsHandler_PairingFailed;
            _commsHandler.PairingCompleted += CommsHandler_PairingCompleted;
            _commsHandler.DeviceDiscovered += CommsHandler_DeviceDiscovered;
            _noDevicesFoundTimer.Expired += NoDevicesFoundTimer_Expired;
        }

        private void UnregisterEventHandlers()
        {
            _commsHandler.PairingFailed -= CommsHandler_PairingFailed;
            _commsHandler.PairingCompleted -= CommsHandler_PairingCompleted;
            _commsHandler.DeviceDiscovered -= CommsHandler_DeviceDiscovered;
            _noDevicesFoundTimer.Expired -= NoDevicesFoundTimer_Expired;
        }

        private void TrackMeterPairingEvent(string action, string label)
        {
            _eventTracker.TrackEvent("meterPairing", action, label, 1);
        }

        /// <summary>
        /// Detaching is unconditional. Removing a handler that is not attached has no effect, so
        /// this also works after StopSearching or after pairing completion.
        /// </summary>
        public override void Dispose()
        {
            _devicesFound.DisposeAll();
            UnregisterEventHandlers();
            if (IsSearching)
            {
                StopSearching();
            }
            base.Dispose();
        }

        public string GetSerializedState()
        {
            // Only the pairing options are saved; the device list, the selection and the search
            // flags are not part of the state.
            return JsonConvert.SerializeObject(_pairingOptions);
        }

        public void DeserializeStateFrom(string serializedState)
        {
            _pairingOptions = JsonConvert.DeserializeObject<PairingOptions>(serializedState);
        }
    }
}
