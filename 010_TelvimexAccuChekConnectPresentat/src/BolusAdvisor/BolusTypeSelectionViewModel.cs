/*
 * Lets the user choose between the two advisor types. Next then goes either to the refresher or to
 * HCP code entry, depending on whether the code for the chosen type was validated before. The
 * inputs arrive through SetData and are kept as JSON so the state can be restored.
 */
using System.Windows.Input;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class BolusTypeSelectionViewModel : ScreenViewModel, IAcceptData<HcpEntryInputs>, ISerializeState
    {
        private readonly IBolusNavigator _bolusNavigator;
        private readonly IUserSettings _userSettings;
        private HcpEntryInputs _dataInputs;

        public bool IsFmdbaSelected { get; set; }
        public ICommand NextCommand;

        public BolusTypeSelectionViewModel(IBolusNavigator bolusNavigator, IUserSettings userSettings) {
            _bolusNavigator = bolusNavigator;
            _userSettings = userSettings;
            NextCommand = new DelegateCommand(Next);
        }

        public void SetData(HcpEntryInputs viewModelData) {
            _dataInputs = viewModelData;
        }

        string ISerializeState.GetSerializedState() {
            return JsonConvert.SerializeObject(_dataInputs);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState) {
            JsonConvert.DeserializeObject<HcpEntryInputs>(serializedState).Maybe(SetData);
        }

        private void Next()
        {
            // Writes the choice into the inputs before navigating. _dataInputs must already have
            // been set through SetData or a state restore, or this line throws.
            _dataInputs.IsForFmdba = IsFmdbaSelected;

            // Example: choosing fixed meal with FmdbaHcpCodeValidated true opens the refresher;
            // with it false, HCP entry opens.
            if (HasBeenValidatedAlready()) {
                _bolusNavigator.ShowBARefresher(_dataInputs);
            }
            else {
                _bolusNavigator.ShowHCPEntry(_dataInputs, true);
            }
        }

        private bool HasBeenValidatedAlready()
        {
            // Each advisor type has its own validation flag, and the other type's flag is ignored.
            if (IsFmdbaSelected && _userSettings.FmdbaHcpCodeValidated)
                return true;
            if (!IsFmdbaSelected && _userSettings.HcpCodeValidated)
                return true;
            return false;
        }
    }
}
