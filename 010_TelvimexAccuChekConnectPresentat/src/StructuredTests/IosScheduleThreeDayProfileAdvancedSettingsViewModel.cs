/*
 * Builds the iOS tone picker for the three-day test reminder on top of the shared advanced
 * settings view model. The constructor makes a list that starts with a default entry built from
 * the provider's default tone, followed by every ringtone the provider returns. It then swaps the
 * Tone set by the base constructor for the matching list item and marks that item selected. The
 * picker's two commands either commit the selected item as Tone, which also stores its URI in user
 * settings through the base setter, or restore the selection to the current Tone.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.Extensions;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class IosScheduleThreeDayProfileAdvancedSettingsViewModel : ScheduleThreeDayProfileAdvancedSettingsViewModel
    {
        private readonly ItemTrackingObservableCollection<ToneViewModel> _availableTones;

        public IosScheduleThreeDayProfileAdvancedSettingsViewModel(
            IUserSettings userSettings,
            IRingtoneProvider toneProvider,
            IMenuViewModelFactory menuViewModelFactory,
            IStructuredTestingNavigator structuredTestingNavigator,
            BgToStringConverter bgToStringConverter,
            IDialogBuilder dialogBuilder)
            : base(userSettings, toneProvider, menuViewModelFactory, structuredTestingNavigator, bgToStringConverter, dialogBuilder)
        {
            var defaultTone = ToneViewModel.None(toneProvider.GetDefault());
            var tones = new[] { defaultTone }.Concat(toneProvider.GetRingtones().Select(x => new ToneViewModel { Selected = false, Name = x.Name, ToneUrl = x.ToneUri }));

            _availableTones = new ItemTrackingObservableCollection<ToneViewModel>(tones);

            if (Tone.ToneUrl == defaultTone.ToneUrl)
            {
                Tone = defaultTone;
            }

            // ensure only one is selected
            Tone = _availableTones.Single(a => a.ToneUrl == Tone.ToneUrl);
            Tone.Selected = true;

            ToneSelectedCommand = new DelegateCommand(ToneSelected);
            ToneCancelledCommand = new DelegateCommand(ToneCancelled);
        }

        public ICommand ToneSelectedCommand { get; private set; }

        public ICommand ToneCancelledCommand { get; private set; }

        public IReadOnlyItemTrackingCollection<ToneViewModel> AvailableTones
        {
            get { return _availableTones; }
        }

        private void ToneSelected()
        {
            // Assigning Tone goes through the base setter, which saves the URL to the user
            // settings. First throws if no item is selected.
            Tone = _availableTones.First(t => t.Selected);
        }

        private void ToneCancelled()
        {
            // Cancelling discards the picker's selection by re-marking the last committed Tone, so
            // the list again shows exactly that item.
            _availableTones.ClearSelections();
            Tone.Selected = true;
        }
    }
}
