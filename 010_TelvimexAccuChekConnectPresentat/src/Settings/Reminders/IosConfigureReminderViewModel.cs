/*
 * iOS variant that offers a pick list of tones: the default tone first, then each ringtone from
 * the provider. Selection marks on the list entries show the current Tone. Confirming commits the
 * marked entry as Tone, cancelling restores the marks to the committed Tone, and loading a
 * reminder selects the list entry whose URI matches.
 */
namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using Core;
    using Core.Collections;
    using Core.DomainModel;
    using Core.Navigation;
    using Core.Persistence;
    using Core.Reminders;
    using Core.Utilities.Analytics;
    using Extensions;
    using Menu;

    public class IosConfigureReminderViewModel : ConfigureReminderViewModel, IAcceptData<IReminder>, IHasTimestamp, INotifyPropertyChanged
    {
        public IosConfigureReminderViewModel(
            IMenuViewModelFactory menuViewModelFactory,
            IApplicationNavigator appNavigator,
            IRemindersNavigator navigator,
            IRingtoneProvider toneProvider,
            IReminderRepository reminderRepository,
            IReminderScheduler reminderScheduler,
            IAlarmBuilder alarmBuilder,
            IEventTracker eventTracker)
            : base(
                menuViewModelFactory,
                appNavigator,
                navigator,
                toneProvider,
                reminderRepository, 
                reminderScheduler, 
                alarmBuilder, 
                eventTracker)
        {
            // The base constructor already set a default tone. A separate instance is built here
            // so the same object is both in the list and the current Tone, which lets its
            // selection mark be set directly.
            var defaultTone = ToneViewModel.None(toneProvider.GetDefault());
            AvailableTones = new ItemTrackingObservableCollection<ToneViewModel>(
                new[] { defaultTone }.Concat(toneProvider.GetRingtones().Select(x => new ToneViewModel { Selected = false, Name = x.Name, ToneUrl = x.ToneUri }))
            );

            Tone = defaultTone;
            Tone.Selected = true;

            this.ToneSelectedCommand = new DelegateCommand(ToneSelected);
            this.ToneCancelledCommand = new DelegateCommand(ToneCancelled);
        }

        public override void SetData(IReminder other)
        {
            base.SetData(other);

            // If no entry matches the reminder's tone URI, the list marks and Tone stay as they
            // were, which on a fresh screen is the default tone.
            var tone = this.AvailableTones.FirstOrDefault(t => t.ToneUrl == other.GetToneUri());
            
            if (tone != null)
            {
                this.AvailableTones.ClearSelections();
                Tone = tone;
                Tone.Selected = true;
            }
        }

        private void ToneSelected()
        {
            // Commits the first marked entry. At least one entry must be marked, because First
            // throws otherwise.
            Tone = this.AvailableTones.First(t => t.Selected);
        }

        private void ToneCancelled()
        {
            // Drops pending marks and re-marks the committed Tone, so reopening the list shows the
            // last confirmed choice.
            this.AvailableTones.ClearSelections();
            Tone.Selected = true;
        }

        public ICommand ToneSelectedCommand
        {
            get;
            private set;
        }

        public ICommand ToneCancelledCommand
        {
            get;
            private set;
        }

        public IReadOnlyItemTrackingCollection<ToneViewModel> AvailableTones
        {
            get;
            private set;
        }
    }
}
