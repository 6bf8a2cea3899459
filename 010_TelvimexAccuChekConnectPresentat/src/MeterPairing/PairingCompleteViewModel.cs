/*
 * Drives the screen shown after a meter pairs. SetData must supply options with a MAC address
 * before SendMeterSettingsAsync pushes them to the meter once under a busy dialog and records the
 * outcome, which sets SyncTimeEnabled. Options, outcome and register flag are saved and restored
 * as JSON, and the sync-details command reads the stored outcome.
 */
namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Core;
    using Core.DomainModel;
    using Core.Extensions;
    using Core.MeterComms;
    using Core.Navigation;
    using Core.Persistence;
    using Core.Utilities.Analytics;
    using Localization.App;
    using Logging;
    using Newtonsoft.Json;
    using PclSupport;
    using static System.FormattableString;

    public class PairingCompleteViewModel : ScreenViewModel, IAcceptData<PairingOptions>, ISerializeState
    {
        private readonly IPairingNavigator _navigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ICommsHandler _commsHandler;
        private readonly IRegisteredMeterRepository _registeredMeterRepository;
        private readonly IEventTracker _eventTracker;

        private PairingOptions _pairingOptions;
        private bool _syncTimeEnabled;

        /// <summary>
        /// Null until a transfer finishes or a saved state is restored; once set,
        /// SendMeterSettingsAsync returns at once and ViewSyncDetails reads it.
        /// </summary>
        private SendMeterSettingsResult _settingsTransferResult;
        private bool _canRegisterMeter;

        public bool SyncTimeEnabled
        {
            get { return _syncTimeEnabled; }
            private set { RaiseAndSetIfChanged(ref _syncTimeEnabled, value); }
        }

        public bool CanRegisterMeter
        {
            get { return false; }
            private set { RaiseAndSetIfChanged(ref _canRegisterMeter, false); }
        }

        public string NavBarTitleText => AppResources.SettingsPair;

        public string TitleText => AppResources.PairSuccessTitle;

        public string MessageText => AppResources.PairSuccessMessage;

        public string SyncDetailsButtonText => AppResources.SyncDetailsButton;

        public string RegisterMeterButtonText => AppResources.RegisterMeterButton.ToUpper(CultureInfo.CurrentCulture);

        public string SyncTimeEnabledText => AppResources.PairingSuccessScreenSyncTimeActivated;

        public ICommand CloseCommand { get; private set; }

        public ICommand RegisterCommand { get; private set; }

        public ICommand SyncDetailsCommand { get; set; }

        public PairingCompleteViewModel(
            IPairingNavigator navigator,
            IDialogBuilder dialogBuilder,
            ICommsHandler commsHandler,
            IRegisteredMeterRepository registeredMeterRepository,
            IEventTracker eventTracker)
        {
            _navigator = navigator;
            _dialogBuilder = dialogBuilder;
            _commsHandler = commsHandler;
            _registeredMeterRepository = registeredMeterRepository;
            _eventTracker = eventTracker;

            CloseCommand = new DelegateCommand(Close);
            RegisterCommand = new DelegateCommand(Register);
            SyncDetailsCommand = new DelegateCommand(ViewSyncDetails);
        }

        /// <summary>
        /// A null MacAddress throws ArgumentException; a null argument fails with
        /// NullReferenceException on the MacAddress read.
        /// </summary>
        public void SetData(PairingOptions data)
        {
            _pairingOptions = data;
            if (_pairingOptions.MacAddress == null)
            {
                throw new ArgumentException("Pairing options should contain the MAC address of the meter to finish setting up");
            }
        }

        /// <summary>
        /// Bundles the register flag, the options and the transfer outcome so a recreated screen
        /// can resume without contacting the meter again.
        /// </summary>
        string ISerializeState.GetSerializedState()
        {
            var serializedState = new ViewModelState
            {
                CanRegisterMeter = CanRegisterMeter,
                PairingOptions = _pairingOptions,
                SendMeterSettingsResults = _settingsTransferResult
            };

            return JsonConvert.SerializeObject(serializedState);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            // Options come back through SetData, so the MAC address rule applies again; restoring
            // the outcome sets _settingsTransferResult, which makes a later SendMeterSettingsAsync
            // call return without resending.
            JsonConvert.DeserializeObject<ViewModelState>(serializedState).Maybe(data =>
            {
                data.PairingOptions.Maybe(options => SetData(options));
                CanRegisterMeter = data.CanRegisterMeter;
                data.SendMeterSettingsResults.Maybe(settingsResults => UpdateSyncTimeEnabled(settingsResults));
            });
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Do not care about the type of exception here")]
        public async Task SendMeterSettingsAsync()
        {
            // Calling this before SetData or a restore leaves nothing to send, so it throws.
            if (_pairingOptions == null)
            {
                throw new InvalidOperationException("SetData must be called first with the pairing options to use " +
                    "before sending the settings to the meter.");
            }

            // Any earlier outcome, including a failed one, counts as done: this instance does not
            // retry the transfer.
            if (_settingsTransferResult != null)
            {
                return;
            }

            // The using block disposes the busy dialog on every way out, including after the catch
            // below logs a failure.
            using (_dialogBuilder.ShowBusyDialog(AppResources.SendngSettingsToMeter, AppResources.PleaseWait))
            {
                try
                {

                    // Tracks what was requested in the options, before the meter replies, so these
                    // metrics are sent even when the transfer fails.
                    TrackSettings();

                    // ConfigureAwait(true) resumes on the captured context, so the property
                    // updates below raise change notifications there.
                    var result = await _commsHandler.PerformMeterSetUpAsync(_pairingOptions).ConfigureAwait(true);
                    
                    var registeredMeter = _registeredMeterRepository.GetRegisteredMeter(_pairingOptions.MacAddress);
                    CanRegisterMeter = registeredMeter != null && !registeredMeter.RegisteredWithWeb;
                    
                    // Only the two flags from the meter's reply are kept; they become the saved
                    // outcome and drive SyncTimeEnabled.
                    UpdateSyncTimeEnabled(new SendMeterSettingsResult(result.AutoSendEnabled, result.SyncTimeEnabled));
                }
                catch (Exception exception)
                {
                    Logger.Log<SendMeterSettingsResult>("Exception occurred in sending meter settings: " + exception);
                    // Any exception yields an outcome with both flags false, so sync time shows as
                    // off and the details view still has a result to read.
                    UpdateSyncTimeEnabled(new SendMeterSettingsResult(false, false));
                }                
            }
        }

        private void UpdateSyncTimeEnabled(SendMeterSettingsResult result)
        {
            _settingsTransferResult = result;
            SyncTimeEnabled = result.SyncTimeEnabled;
        }

        private void TrackSettings()
        {
            if (_pairingOptions.AutoSendEnabled)
            {
                _eventTracker.TrackEvent("metrics", "metrics", "meterAutoSendEnabled", 1);
            }
            if (_pairingOptions.SyncTimeEnabled)
            {
                _eventTracker.TrackEvent("metrics", "metrics", "meterSyncTimeEnabled", 1);
            }
        }

        private void Close()
        {
            _navigator.ExitPairingWizard();
        }

        private void Register()
        {
            // not used at the moment
        }

        /// <summary>
        /// Needs an outcome from SendMeterSettingsAsync or a restored state, since it forwards both
        /// stored flags to the navigator.
        /// </summary>
        private void ViewSyncDetails()
        {
            _navigator.ShowSyncDetails(_settingsTransferResult.AutoSendEnabled, _settingsTransferResult.SyncTimeEnabled);
        }

        /// <summary>
        /// JSON shape of the saved screen state; property names become the stored keys, so renaming
        /// one loses that value from states saved earlier.
        /// </summary>
        private class ViewModelState
        {
            public PairingOptions PairingOptions { get; set; }

            public SendMeterSettingsResult SendMeterSettingsResults { get; set; }

            public bool CanRegisterMeter { get; set; }
        }
    }

    /// <summary>
    /// Json.NET serializes the private fields directly, which lets the readonly flags round-trip;
    /// the parameterless constructor leaves both false until the serializer fills them.
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class SendMeterSettingsResult
    {
        private readonly bool _autoSendEnabled;
        private readonly bool _syncTimeEnabled;

        public bool AutoSendEnabled => _autoSendEnabled;

        public bool SyncTimeEnabled => _syncTimeEnabled;

        // Default constructor for deserialization
        public SendMeterSettingsResult()
        {
        }

        public SendMeterSettingsResult(bool autoSendEnabled, bool syncTimeEnabled)
        {
            _autoSendEnabled = autoSendEnabled;
            _syncTimeEnabled = syncTimeEnabled;
        }
    }
}
