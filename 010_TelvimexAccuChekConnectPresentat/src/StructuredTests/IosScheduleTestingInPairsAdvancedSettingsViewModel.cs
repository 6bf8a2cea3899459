/*
 * Extends the tip reminder advanced settings with a pickable tone list. The list holds a "none"
 * entry built from the provider's default, followed by one entry per provider ringtone. The entry
 * whose URL matches the current Tone is marked selected. ToneSelected commits the first selected
 * entry through the base Tone setter, which also stores its URI in settings. ToneCancelled clears
 * every flag and reselects the entry matching Tone.
 */
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class IosScheduleTestingInPairsAdvancedSettingsViewModel : ScheduleTestingInPairsAdvancedSettingsViewModel
    {
        private readonly ItemTrackingObservableCollection<ToneViewModel> _availableTones;

        public ICommand ToneSelectedCommand { get; private set; }
        public ICommand ToneCancelledCommand { get; private set; }

        public IReadOnlyItemTrackingCollection<ToneViewModel> AvailableTones
        {
            get { return _availableTones; }
        }

        public IosScheduleTestingInPairsAdvancedSettingsViewModel(IUserSettings userSettings, IRingtoneProvider toneProvider, IMenuViewModelFactory menuViewModelFactory)
            : base(userSettings, toneProvider, menuViewModelFactory)
        {
            var noneTone = ToneViewModel.None(toneProvider.GetDefault());
            var rings = new[] { noneTone }.Concat(toneProvider.GetRingtones().Select(x => new ToneViewModel { Selected = false, Name = x.Name, ToneUrl = x.ToneUri }));
            _availableTones = new ItemTrackingObservableCollection<ToneViewModel>(rings);

            // The list entry replaces the base class's Tone object, so that Tone and the list
            // share one instance. The setter writes the same URI back to settings.
            if (Tone.ToneUrl == noneTone.ToneUrl)
            {
                Tone = noneTone;
            }

            // Single throws if no entry or more than one entry has the stored URL. This happens,
            // for example, when the stored URI is not among the provider's tones.
            AvailableTones.Single(a => a.ToneUrl == Tone.ToneUrl).Selected = true;

            ToneSelectedCommand = new DelegateCommand(ToneSelected);
            ToneCancelledCommand = new DelegateCommand(ToneCancelled);
        }

        private void ToneSelected()
        {
            // First throws if no entry is selected.
            Tone = AvailableTones.First(t => t.Selected);
        }

        private void ToneCancelled()
        {
            foreach (var tone in AvailableTones)
            {
                tone.Selected = false;
            }
            AvailableTones.Single(a => a.ToneUrl == Tone.ToneUrl).Selected = true;
        }
    }
}
