/*
 * Backs the screen for creating or editing a reminder. Every editable field is held as a
 * change-notifying property, loaded from an existing reminder through SetData and turned back into
 * a new WeeklyReminder by the nested converter when saving or choosing a type. A new screen starts
 * as an enabled reminder repeating on today's weekday at the current minute, with the default tone
 * and localized default type and subtype. Saving persists the reminder, stops its notification,
 * schedules a new one and navigates back, in that order. The iOS and Android subclasses extend
 * SetData and tone handling.
 */
using Telvimex.AccuChekConnect.Core.Reminders;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    using System;
    using System.Linq;
    using System.Windows.Input;
    using Core;
    using Core.Navigation;
    using Core.DomainModel;
    using Core.DomainModel.Reminders;
    using Core.Persistence;
    using Localization.App;
    using Menu;
    using Extensions;
    using PclSupport;
    using Core.Utilities.Analytics;

    public class ConfigureReminderViewModel : ScreenViewModel, IAcceptData<IReminder>
    {
        private readonly IApplicationNavigator _appNavigator;
        private readonly MenuViewModel _menuViewModel;
        private readonly IReminderRepository _reminderRepository;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly IAlarmBuilder _alarmBuilder;
        /// <summary>
        /// Protected so subclasses can rebuild a reminder from the current fields. Inside this
        /// class the name resolves to the nested converter, not the static class of the same name.
        /// </summary>
        protected readonly ViewModelConverter _converter;
        private readonly IEventTracker _eventTracker;

        /// <summary>
        /// Zero marks a reminder not yet stored, and SaveReminder counts it as new. Neither this
        /// field nor the enabled flag has a public property; they reach the domain object only
        /// through the converter.
        /// </summary>
        private int _id;
        private bool _enabled = true;

        string _type;
        private string _subType;
        /// <summary>
        /// Seconds and milliseconds are cut so the default time sits on a whole minute, matching
        /// what SetData does for loaded reminders.
        /// </summary>
        private DateTimeWrapper _timestamp = DateTimeWrapper.Now.Mutate(second: 0, millisecond: 0);
        private TimeZoneId _timeZone = TimeZoneId.Local;
        private bool _repeatEnabled;
        private WeekdayRepeatViewModel _repeatDays;
        private bool _snoozeEnabled;
        private bool _vibrationEnabled;
        private string _name = string.Empty;
        private ToneViewModel _tone;
        
        public ConfigureReminderViewModel(
            IMenuViewModelFactory menuViewModelFactory,
            IApplicationNavigator appNavigator, 
            IRemindersNavigator navigator,
            IRingtoneProvider toneProvider, 
            IReminderRepository reminderRepository,
            IReminderScheduler reminderScheduler, 
            IAlarmBuilder alarmBuilder,
            IEventTracker eventTracker)
        {
            _converter = new ViewModelConverter();

            _appNavigator = appNavigator;
            _menuViewModel = menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
            _reminderRepository = reminderRepository;
            _reminderScheduler = reminderScheduler;
            _alarmBuilder = alarmBuilder;
            _eventTracker = eventTracker;

            // Tone must be non-null before any save or type choice, because the converter reads
            // Tone.ToneUrl.
            Tone = ToneViewModel.None(toneProvider.GetDefault());

            Type = AppResources.SettingsReminderTypeBgevent;
            SubType = AppResources.Beforebreakfast;
            
            // Only today's weekday starts ticked; opening the screen on a Wednesday selects
            // Wednesday alone.
            RepeatDays = WeekdayRepeatViewModel.CreateOnlyOn(DateTimeWrapper.Now.ZonedDateTime.DayOfWeek);
            RepeatEnabled = true;
            
            SaveCommand = new DelegateCommand(SaveReminder);
            CancelCommand = new DelegateCommand(appNavigator.GoBack);
            // Passes a reminder built from the current fields, so unsaved edits go with it to the
            // type screen.
            ChooseTypeCommand = new DelegateCommand(() => navigator.ShowTypeSubtype(_converter.FromViewModel(this)));
            
            // Replaces the whole weekday set with the one the picker supplies rather than editing
            // the current one.
            RepeatDaysSelectedCommand = new DelegateCommand<WeekdayRepeatViewModel>(r => RepeatDays = r);
        }

        /// <summary>
        /// Tone is left untouched here; the subclasses set it after calling this. The weekday array
        /// is read by index, 0 Sunday through 6 Saturday, and must hold at least seven entries.
        /// </summary>
        public virtual void SetData(IReminder other)
        {
            _id = other.GetId();
            _enabled = other.IsEnabled();

            RepeatDays = new WeekdayRepeatViewModel
            {
                RepeatSundays = new RepeatWeekdayViewModel { Day = DayOfWeek.Sunday, Selected = other.GetRecurrenceOnWeekdays()[0] },
                RepeatMondays = new RepeatWeekdayViewModel { Day = DayOfWeek.Monday, Selected = other.GetRecurrenceOnWeekdays()[1] },
                RepeatTuesdays = new RepeatWeekdayViewModel { Day = DayOfWeek.Tuesday, Selected = other.GetRecurrenceOnWeekdays()[2] },
                RepeatWednesdays = new RepeatWeekdayViewModel { Day = DayOfWeek.Wednesday, Selected = other.GetRecurrenceOnWeekdays()[3] },
                RepeatThursdays = new RepeatWeekdayViewModel { Day = DayOfWeek.Thursday, Selected = other.GetRecurrenceOnWeekdays()[4] },
                RepeatFridays = new RepeatWeekdayViewModel { Day = DayOfWeek.Friday, Selected = other.GetRecurrenceOnWeekdays()[5] },
                RepeatSaturdays = new RepeatWeekdayViewModel { Day = DayOfWeek.Saturday, Selected = other.GetRecurrenceOnWeekdays()[6] },
            };

            // Seconds are dropped so a loaded reminder is shown and later saved on a whole minute.
            Timestamp = other.GetTimestamp().Mutate(second: 0, millisecond: 0);
            
            Type = other.Type;
            SubType = other.GetSubType();
            Name = other.GetName();

            RepeatEnabled = other.GetIsRepeating();
            VibrationEnabled = other.GetVibrationEnabled();
            SnoozeEnabled = other.GetSnoozeEnabled();
        }

        public string Type
        {
            get { return _type; }
            set { RaiseAndSetIfChanged(ref _type, value); }
        }

        public string SubType
        {
            get { return _subType; }
            set { RaiseAndSetIfChanged(ref _subType, value); }
        }

        public MenuViewModel MenuViewModel
        {
            get { return _menuViewModel; }
        }

        public DateTimeWrapper Timestamp
        {
            get { return _timestamp; }
            set { RaiseAndSetIfChanged(ref _timestamp, value); }
        }

        public TimeZoneId TimeZone
        {
            get { return _timeZone; }
            set { RaiseAndSetIfChanged(ref _timeZone, value); }
        }

        public bool RepeatEnabled
        {
            get { return _repeatEnabled; }
            set { RaiseAndSetIfChanged(ref _repeatEnabled, value); }
        }

        public WeekdayRepeatViewModel RepeatDays
        {
            get { return _repeatDays; }
            set { RaiseAndSetIfChanged(ref _repeatDays, value); }
        }

        public bool SnoozeEnabled
        {
            get { return _snoozeEnabled; }
            set { RaiseAndSetIfChanged(ref _snoozeEnabled, value); }
        }

        public bool VibrationEnabled
        {
            get { return _vibrationEnabled; }
            set { RaiseAndSetIfChanged(ref _vibrationEnabled, value); }
        }

        public string Name
        {
            get { return _name; }
            set { RaiseAndSetIfChanged(ref _name, value); }
        }

        public ICommand CancelCommand
        {
            get;
            private set;
        }

        public ICommand SaveCommand
        {
            get;
            private set;
        }

        public ICommand ChooseTypeCommand
        {
            get;
            private set;
        }

        public ToneViewModel Tone
        {
            get { return _tone; }
            set { RaiseAndSetIfChanged(ref _tone, value); }
        }

        public ICommand RepeatDaysSelectedCommand
        { 
            get; 
            private set;
        }

        private void SaveReminder()
        {
            var reminder = _converter.FromViewModel(this);
            // Only a reminder with id zero is counted as new for analytics; saving an existing
            // reminder records no event.
            if (reminder.GetId() == 0)
            {
                TrackNewReminder();
            }
            
            _reminderRepository.Save(reminder);
            // Runs after the save and before scheduling, so the reminder's current notification is
            // stopped before one for the new values is set.
            _alarmBuilder.StopNotificationFor(reminder);
            _reminderScheduler.ScheduleNotificationFor(reminder);
            _appNavigator.GoBack();
        }

        private void TrackNewReminder()
        {
            _eventTracker.TrackEvent("reminders", "new", "", 1);
        }

        /// <summary>
        /// Nested inside the view model so it can read the private id and enabled fields, which
        /// have no public property.
        /// </summary>
        protected class ViewModelConverter
        {
            /// <summary>
            /// Always builds a WeeklyReminder, whatever type the reminder was loaded from. Weekday
            /// flags are taken starting at Sunday so their order matches the indexes SetData reads.
            /// </summary>
            public IReminder FromViewModel(ConfigureReminderViewModel viewModel)
            {
                var reminder = new WeeklyReminder();
                
                reminder.SetRecurrenceOnWeekdays(
                    viewModel.RepeatDays.AllStarting(DayOfWeek.Sunday).Select(v => v.Selected).ToArray());

                reminder.SetTimestamp(viewModel.Timestamp);
                reminder.SetType(viewModel.Type);
                reminder.SetSubType(viewModel.SubType);
                reminder.SetName(viewModel.Name);
                reminder.SetId(viewModel._id);
                reminder.SetEnabled(viewModel._enabled);

                reminder.SetIsRepeating(viewModel.RepeatEnabled);
                reminder.SetToneUri(viewModel.Tone.ToneUrl);
                
                reminder.SetSnoozeEnabled(viewModel.SnoozeEnabled);
                reminder.SetVibrationEnabled(viewModel.VibrationEnabled);

                return reminder;
            }
        }
    }
}
