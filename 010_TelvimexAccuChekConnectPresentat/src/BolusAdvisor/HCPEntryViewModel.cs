/*
 * Takes a code typed by the user and checks it with the code validator; when it passes, the bolus
 * advisor is unlocked and its first wizard step opens. The navigation inputs, given through
 * SetData or restored from JSON state, say whether the code is for the fixed meal variant and
 * where the user came from. They decide which setting is marked validated and are passed on to the
 * wizard. SubmitHCPCode checks the network first, then validates under a busy dialog. Offline
 * state, a thrown exception and a rejected code each end in an alert plus analytics events.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.Logging;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.ViewModels;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
	public class HCPEntryViewModel : ScreenViewModel, IAcceptData<HcpEntryInputs>, ISerializeState
	{
        private readonly IBolusNavigator _bolusNavigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IHCPCodeValidator _hcpCodeValidator;
        private readonly INetworkMonitor _networkMonitor;
        private readonly IUserSettings _userSettings;
        private readonly IEventTracker _eventTracker;

        /// <summary>
        /// Read by IsFmdba and SubmitHCPCode, so SetData or state restoration has to run before
        /// either is used.
        /// </summary>
        private HcpEntryInputs _dataInputs;

        /// <summary>
        /// Bound input text, sent to the validator exactly as typed when submitting.
        /// </summary>
        public string HCPCode { get; set; }

        public AsyncCommand SubmitHCPCodeCommand;

        public ICommand GoBackCommand;

        public bool IsFmdba
        {
            get
            {
                return _dataInputs.IsForFmdba;
            }
        }

        public HCPEntryViewModel(
		    IBolusNavigator bolusNavigator,
            IDialogBuilder dialogBuilder,
            IHCPCodeValidator hcpCodeValidator,
            INetworkMonitor networkMonitor,
            IUserSettings userSettings,
            IEventTracker eventTracker)
		{
            _bolusNavigator = bolusNavigator;
            _dialogBuilder = dialogBuilder;
            _hcpCodeValidator = hcpCodeValidator;
            _networkMonitor = networkMonitor;
            _userSettings = userSettings;
            _eventTracker = eventTracker;
		    
            SubmitHCPCodeCommand = new AsyncCommand(SubmitHCPCode);
            GoBackCommand = new DelegateCommand(GoBack);
        }

        public void SetData(HcpEntryInputs viewModelData)
        {
            _dataInputs = viewModelData;
        }

        string ISerializeState.GetSerializedState()
        {
            // Only the inputs are saved, not the typed code. DeserializeStateFrom reads the same
            // JSON shape back and hands it to SetData.
            return JsonConvert.SerializeObject(_dataInputs);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            JsonConvert.DeserializeObject<HcpEntryInputs>(serializedState).Maybe(SetData);
        }

        private async Task SubmitHCPCode()
        {
            // ShouldVerifyNetworkStatus is always true, so this check depends only on the monitor
            // reporting no network. An offline device gets the network alert without the validator
            // being called.
            if (ShouldVerifyNetworkStatus && NetworkUnavailable)
            {
                _dialogBuilder.ShowAlert(
                AppResources.HcpNetworkUnavailableTitle,
                AppResources.HcpNetworkUnavailable,
                AppResources.OkButton);

                _eventTracker.TrackEvent("ui", "uiButton", "hcpCodeValidationFail", 1);
                
                return;
            }

		    bool hcpValidated;
            try
            {
                hcpValidated = await ValidateHCPCode();
            }
            catch (System.Exception ex)
            {
                // Any exception from validation is handled like a missing network: it is logged,
                // the user sees the same network alert and a failure event is tracked.
                Logger.Log<HCPEntryViewModel>("Exception trying to validate HCP code", ex);
                
                _dialogBuilder.ShowAlert(
                AppResources.HcpNetworkUnavailableTitle,
                AppResources.HcpNetworkUnavailable,
                AppResources.OkButton);

                _eventTracker.TrackEvent("ui", "uiButton", "hcpCodeValidationFail", 1);
                
                return;
            }

            if (hcpValidated)
            {
                // The fixed meal variant marks its own validated flag and also turns on the fixed
                // meal advisor. The other path marks only the general flag.
                if (_dataInputs.IsForFmdba)
                {
                    _userSettings.FmdbaHcpCodeValidated = true;
                    _userSettings.UseFixedMealAdvisor = true;
                }
                else
                {
                    _userSettings.HcpCodeValidated = true;
                }
                // The origin and variant flags are copied from the inputs into the wizard data,
                // and the success events are tracked only after navigating.
                _bolusNavigator.ShowBolusWizardStep1(new Core.DomainModel.Calc.BolusWizardData
                {
                    NavigatedFromHome = _dataInputs.IsFromHome,
                    NavigatedFromSettings = _dataInputs.IsFromSettings,
                    IsForFmdba = _dataInputs.IsForFmdba,
                }, true);

                _eventTracker.TrackEvent("ui", "uiButton", "hcpCodeValidationSuccess", 1);
                _eventTracker.TrackEvent("advisor", "hcpCodeValidation", "success", 1);
           }
            else
            {
                // A rejected code tracks two failure events, a button event and an advisor event,
                // matching the pair tracked on success.
                _dialogBuilder.ShowAlert(
                    AppResources.HcpInvalidTitle,
                    AppResources.HcpInvalid,
                    AppResources.OkButton);

                _eventTracker.TrackEvent("ui", "uiButton", "hcpCodeValidationFail", 1);
                _eventTracker.TrackEvent("advisor", "hcpCodeValidation", "failure", 1);
            }
        }

        private bool NetworkUnavailable
        {
            get { return _networkMonitor.GetStatus() == NetworkStatus.None; }
        }

        private async Task<bool> ValidateHCPCode()
        {
            // The busy dialog is disposed when the using block exits, whether the validator
            // returns or throws, so it closes before SubmitHCPCode shows any alert.
            using (_dialogBuilder.ShowBusyDialog(
                AppResources.PleaseWait,
                AppResources.VerifyHcpTitle))
            {
                return await _hcpCodeValidator.Validate(HCPCode);
            }
        }

        private void GoBack()
        {
            _bolusNavigator.GoBack();
        }

        private bool ShouldVerifyNetworkStatus
        {
            get { return true; }
        }
	}
}
