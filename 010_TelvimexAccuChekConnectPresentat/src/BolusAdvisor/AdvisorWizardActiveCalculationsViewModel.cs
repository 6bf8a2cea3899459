/*
 * Keeps the bolus wizard data passed into this step, chooses the second instruction text by
 * whether that data is for Fmdba, and sends the same data on to the wizard-complete screen when
 * Next runs. The data is saved as JSON and restored through SetData.
 */
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class AdvisorWizardActiveCalculationsViewModel : ScreenViewModel, IAcceptData<BolusWizardData>, ISerializeState
    {
        private BolusWizardData _data;
        private string _secondInstructionsString;

        public ICommand NextCommand { get; }

        public bool IsChangingAdvisorType { get; }

        public string NextButtonTitle => AppResources.NextButton;

        public string FirstInstructionsString => AppResources.AdvisorActiveCalculationMessage1;

        public string SecondInstructionsString
        {
            get { return _secondInstructionsString; }
            set { RaiseAndSetIfChanged(ref _secondInstructionsString, value); }
        }

        public AdvisorWizardActiveCalculationsViewModel(IBolusNavigator navigator, IUserSettings userSettings)
        {
            // The lambda reads _data only when the command runs, so it forwards whatever SetData
            // last stored, or null if SetData was never called.
            NextCommand = new DelegateCommand(() => navigator.ShowBolusWizardComplete(_data));
            // Read once here, so later changes to the setting are not reflected.
            IsChangingAdvisorType = userSettings.IsChangingAdvisorType;
        }

        public void SetData(BolusWizardData data)
        {
            _data = data;
            SecondInstructionsString = data.IsForFmdba ? AppResources.AdvisorActiveCalculationMessage2 : AppResources.AdvisorActiveCalculationMessage2Carbs;
        }

        string ISerializeState.GetSerializedState()
        {
            return JsonConvert.SerializeObject(_data);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            // Restoring goes through SetData so the instruction text is rebuilt along with the
            // data.
            JsonConvert.DeserializeObject<BolusWizardData>(serializedState).Maybe(data => SetData(data));
        }
    }
}
