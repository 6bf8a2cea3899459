/*
 * Lets the user resolve a mismatch between the app's and the meter's blood glucose target ranges.
 * SetData loads both ranges, the select commands toggle which side wins, and the sync command
 * either pushes the app range to the meter or copies the meter range into user settings, then
 * navigates back. Only the loaded range data is saved as JSON, so the chosen side and the warning
 * flag start fresh after a restore.
 */
namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    using System.Windows.Input;
    using Core;
    using Core.DomainModel;
    using Core.Extensions;
    using Core.Json;
    using Core.MeterComms;
    using Core.Navigation;
    using Core.Persistence;
    using Core.Presentation.Converters;
    using Localization.App;
    using Newtonsoft.Json;

    public class TargetRangeViewModel : ScreenViewModel, IAcceptData<TargetRangeSyncData>, ISerializeState
    {
        /// <summary>
        /// Starts true, so the app's range is the default choice, including after a state restore.
        /// </summary>
        private bool _isAppTargetRangeSelected = true;
        private readonly ICommsHandler _commsHandler;
        private readonly IUserSettings _userSettings;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IPairingNavigator _pairingNavigator;
        private TargetRangeSyncData _data;
        /// <summary>
        /// Set once the hypo warning appears; the next sync tap then proceeds instead of warning
        /// again.
        /// </summary>
        private bool _hypoWarningDialogHasBeenShown;
        private Bg _meterBgLow;
        private Bg _meterBgHigh;
        private Bg _appBgLow;
        private Bg _appBgHigh;

        public ICommand SyncTargetRangeCommand { get; }

        public ICommand SelectAppTargetRangeCommand { get; }

        public ICommand SelectMeterTargetRangeCommand { get; }

        public Core.DomainModel.Units.BloodGlucoseUnit BgDisplayUnit => _userSettings.BgUnit;

        public string DoneButtonText => AppResources.DoneButton;

        public string NavBarTitleText => AppResources.SyncTargetRangeNavBarTitle;

        public string TitleText => AppResources.TargetRangesOutOfSyncTitle;

        public string DescriptionText => AppResources.TargetRangesOutOfSyncDescription;

        public string AppTargetRangeTitle => AppResources.AppTargetRangeTitle;

        public string MeterTargetRangeTitle => AppResources.BgMeterTargetRangeTitle;

        public bool IsAppTargetRangeSelected
        {
            get { return _isAppTargetRangeSelected; }
            private set { RaiseAndSetIfChanged(ref _isAppTargetRangeSelected, value); }
        }

        public Bg MeterBgLow
        {
            get { return _meterBgLow; }
            private set { RaiseAndSetIfChanged(ref _meterBgLow, value); }
        }

        public Bg MeterBgHigh
        {
            get { return _meterBgHigh; }
            private set { RaiseAndSetIfChanged(ref _meterBgHigh, value); }
        }

        public Bg AppBgLow
        {
            get { return _appBgLow; }
            private set { RaiseAndSetIfChanged(ref _appBgLow, value); }
        }

        public Bg AppBgHigh
        {
            get { return _appBgHigh; }
            private set { RaiseAndSetIfChanged(ref _appBgHigh, value); }
        }

        public TargetRangeViewModel(ICommsHandler commsHandler, IUserSettings userSettings, IDialogBuilder dialogBuilder, IPairingNavigator pairingNavigator)
        {
            _commsHandler = commsHandler;
            _userSettings = userSettings;
            _dialogBuilder = dialogBuilder;
            _pairingNavigator = pairingNavigator;
            
            SelectAppTargetRangeCommand = new DelegateCommand(SelectAppTargetRange);
            SelectMeterTargetRangeCommand = new DelegateCommand(SelectMeterTargetRange);
            SyncTargetRangeCommand = new DelegateCommand(SyncTargetRange);
        }

        private void SelectAppTargetRange()
        {
            IsAppTargetRangeSelected = true;
        }

        private void SelectMeterTargetRange()
        {
            IsAppTargetRangeSelected = false;
        }

        /// <summary>
        /// Example with the meter side chosen, an app hypo limit of 70 mg/dL and a meter low of 60:
        /// the first tap only shows the warning, the second copies 60 and the meter high into
        /// settings and lowers the hypo limit to 60. With a meter low of 80 the first tap copies at
        /// once and the hypo limit stays.
        /// </summary>
        private void SyncTargetRange()
        {
            if (IsAppTargetRangeSelected)
            {
                SyncAppTargetRangeToMeter();
                return;
            }

            if (NeedToShowHypoTooHighWarningDialog)
            {
                ShowHypoWarningDialog();
                return;
            }

            SyncMeterTargetRangeToApp();
        }

        private bool NeedToShowHypoTooHighWarningDialog => MeterLowBelowAppHypo && !_hypoWarningDialogHasBeenShown;

        /// <summary>
        /// Compares the meter's low value with the user's current hypo limit; an equal value does
        /// not count as below.
        /// </summary>
        private bool MeterLowBelowAppHypo => MeterBgLow < _userSettings.BgTargetHypo;

        private void SyncAppTargetRangeToMeter()
        {
            // The app range is pushed through the comms handler and user settings stay unchanged.
            _commsHandler.SyncAppTargetRangeToMeterIfValueStream();
            GoBack();
        }

        private void SyncMeterTargetRangeToApp()
        {
            // The hypo limit is lowered to the new low when needed, so afterwards it is at or
            // below the copied low; it is never raised here.
            _userSettings.BgTargetLow = MeterBgLow;
            _userSettings.BgTargetHigh = MeterBgHigh;
            if (MeterLowBelowAppHypo)
            {
                _userSettings.BgTargetHypo = MeterBgLow;
            }
            // Called after settings are written, on the path where the app range is not sent to
            // the meter.
            _commsHandler.NoSyncAppTargetRangeToMeterUninitProcedure();
            GoBack();
        }

        private void ShowHypoWarningDialog()
        {
            // Flag set first; no sync happens on this tap.
            _hypoWarningDialogHasBeenShown = true;

            var dialogTitle = AppResources.HypoValueTooHighDialogTitle;
            // The hypo limit is shown in the user's chosen unit, mg/dL or mmol/L, and the unit
            // name is passed as the second format argument.
            var hypoValue =
                _userSettings.BgUnit.Equals(Core.DomainModel.Units.BloodGlucoseUnit.Mgdl)
                    ? _userSettings.BgTargetHypo.ValueInMgdl()
                    : _userSettings.BgTargetHypo.ValueInMmoll();
            var unit = BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit);
            var dialogText = string.Format(
                AppResources.HypoValueTooHighDialogText, hypoValue, unit);
            var okButtonText = AppResources.OkButton;

            _dialogBuilder.ShowAlert(dialogTitle, dialogText, okButtonText);
        }

        private void GoBack()
        {
            _pairingNavigator.GoBack();
        }

        /// <summary>
        /// The raw data is kept for serialization, and the four properties raise change
        /// notifications for the view; a null argument fails on the first property read.
        /// </summary>
        public void SetData(TargetRangeSyncData data)
        {
            _data = data;
            MeterBgLow = data.BgMeterLowValue;
            MeterBgHigh = data.BgMeterHighValue;
            AppBgLow = data.AppLowValue;
            AppBgHigh = data.AppHighValue;
        }

        string ISerializeState.GetSerializedState()
        {
            return JsonConvert.SerializeObject(_data);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            // Restoring goes through SetData, so the displayed ranges and the stored data come
            // back together.
            JsonConvert.DeserializeObject<TargetRangeSyncData>(serializedState).Maybe(data => SetData(data));
        }
    }

    /// <summary>
    /// OptOut serializes every public property; each Bg goes through BgJsonConverter, and the
    /// parameterless constructor lets Json.NET create the object before setting them.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class TargetRangeSyncData
    {
        [JsonConverter(typeof(BgJsonConverter))]
        public Bg BgMeterLowValue { get; set; }

        [JsonConverter(typeof(BgJsonConverter))]
        public Bg BgMeterHighValue { get; set; }

        [JsonConverter(typeof(BgJsonConverter))]
        public Bg AppLowValue { get; set; }

        [JsonConverter(typeof(BgJsonConverter))]
        public Bg AppHighValue { get; set; }

        // Default constructor for deserialization
        public TargetRangeSyncData()
        {
        }

        public TargetRangeSyncData(Bg bgMeterLowValue, Bg bgMeterHighValue, Bg appLowValue, Bg appHighValue)
        {
            BgMeterLowValue = bgMeterLowValue;
            BgMeterHighValue = bgMeterHighValue;
            AppLowValue = appLowValue;
            AppHighValue = appHighValue;
        }
    }
}
