/*
 * Shows a help screen before the bolus advisor setup wizard: the incoming HcpEntryInputs choose
 * one of two localized help texts and supply the flags that the start command passes to wizard
 * step one. The inputs are kept whole so they can be written out as JSON. When they are read back
 * they go through the same SetData path, which rebuilds the flags and the text as a fresh
 * navigation would.
 */
using System.Windows.Input;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.ObleVo.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class BASetupRefresherViewModel : ScreenViewModel, IAcceptData<HcpEntryInputs>, ISerializeState
    {
        private readonly IBolusNavigator _bolusNavigator;
        /// <summary>
        /// Both flags stay false until SetData runs, so starting the wizard before then passes
        /// false for each.
        /// </summary>
        private bool _isFromHome;
        private bool _isBATypeFmdba;
        private HcpEntryInputs _data;

        private string _helpText;
        public string HelpText
        {
            get
            {
                return this._helpText;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref this._helpText, value);
            }
        }

        public ICommand StartWizardCommand { get; private set; }

        public BASetupRefresherViewModel(IBolusNavigator bolusNavigator)
        {
            _bolusNavigator = bolusNavigator;
            StartWizardCommand = new DelegateCommand(StartWizard);
        }

        private void StartWizard()
        {
            // Because removeCurrentFromHistory is false, this screen stays in the back stack
            // behind step one.
            _bolusNavigator.ShowBolusWizardStep1(new BolusWizardData()
            {
                NavigatedFromHome = _isFromHome,
                IsForFmdba = this._isBATypeFmdba,
            }, removeCurrentFromHistory:false);
        }

        void IAcceptData<HcpEntryInputs>.SetData(HcpEntryInputs data)
        {
            // Kept only for state serialization; the screen itself reads the two flags copied
            // below.
            _data = data;

            _isFromHome = data.IsFromHome;
            _isBATypeFmdba = data.IsForFmdba;
            HelpText = _isBATypeFmdba
                ? AppResources.BASetupFMDBARefresherText
                : AppResources.BASetupCCRefresherText;
        }

        string ISerializeState.GetSerializedState()
        {
            return JsonConvert.SerializeObject(_data);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            JsonConvert.DeserializeObject<HcpEntryInputs>(serializedState).Maybe(data => ((IAcceptData<HcpEntryInputs>)this).SetData(data));
        }
    }
}
