/*
 * Shared base of the instruction screens: subclasses supply the text and the Next action, while
 * this class owns the navigator, the Next command and the PairingOptions carried between wizard
 * steps. The options arrive through SetData or are restored from JSON, and Next forwards whichever
 * was set last.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Localization.App;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public abstract class PairingInstructionsViewModelBase : ScreenViewModel, 
        IAcceptData<PairingOptions>, ISerializeState
    {
        protected abstract string GetInstructionsText();
        protected abstract void Next();

        protected IPairingNavigator Navigator { get; private set; }
        protected PairingOptions PairingOptions { get; private set; }
        public ICommand NextCommand { get; private set; }
        
        public string NavigationTitle
        {
            get { return AppResources.SettingsPair; }
        }

        public string NextButtonText
        {
            get { return AppResources.NextButton; }
        }

        public string InstructionsText
        {
            // Calls the override on every read instead of caching, so the text is fetched from the
            // resources each time it is bound.
            get { return GetInstructionsText(); }
        }

        protected PairingInstructionsViewModelBase(IPairingNavigator navigator)
        {
            Navigator = navigator;
            NextCommand = new DelegateCommand(Next);
        }

        public PairingOptions GetData()
        {
            return PairingOptions;
        }

        public void SetData(PairingOptions data)
        {
            PairingOptions = data;
        }

        public string GetSerializedState()
        {
            // Before SetData or DeserializeStateFrom has run, PairingOptions is null and
            // serializes to the JSON literal null.
            return JsonConvert.SerializeObject(PairingOptions);
        }

        public void DeserializeStateFrom(string serializedState)
        {
            PairingOptions = JsonConvert.DeserializeObject<PairingOptions>(serializedState);
        }
    }
}
