/*
 * Shows the stored reminders as a list of row view models and lets the user create, edit, delete
 * and toggle them. Create and edit go straight to the navigator, while delete and toggle update
 * the repository, the alarms and the scheduler. LoadReminders rebuilds the rows from the
 * repository and disposes the old rows, and Dispose releases whatever rows remain.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    public class RemindersViewModel : ScreenViewModel
    {
        private readonly MenuViewModel _menuViewModel;
        private readonly IReminderRepository _reminderRepository;
        private readonly IAlarmBuilder _alarmBuilder;
        private readonly IReminderScheduler _reminderScheduler;
        /// <summary>
        /// Rows are disposed when replaced by LoadReminders or when this view model is disposed.
        /// </summary>
        private readonly ItemTrackingObservableCollection<ReminderDescriptionViewModel> _reminders;

        public MenuViewModel MenuViewModel
        {
            get { return _menuViewModel; }
        }

        public ICommand CreateReminderCommand { get; private set; }

        public ICommand EditReminderCommand { get; private set; }

        public ICommand DeleteReminderCommand { get; private set; }

        public ICommand ReminderEnabledToggleCommand { get; private set; }

        public IReadOnlyItemTrackingCollection<ReminderDescriptionViewModel> Reminders
        {
            get { return _reminders; }
        }

        public RemindersViewModel(IMenuViewModelFactory menuViewModelFactory, IRemindersNavigator navigator, IReminderRepository reminderRepository, IAlarmBuilder alarmBuilder, IReminderScheduler scheduler)
        {
            _reminders = new ItemTrackingObservableCollection<ReminderDescriptionViewModel>();
            _reminderRepository = reminderRepository;
            _alarmBuilder = alarmBuilder;
            _reminderScheduler = scheduler;
            _menuViewModel = menuViewModelFactory.Create(new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions });

            CreateReminderCommand = new DelegateCommand(navigator.ShowCreateReminder, null);
            // Edit passes the command parameter, an IReminder, to ShowEditReminder, while delete
            // and toggle take the row view model.
            EditReminderCommand = new DelegateCommand<IReminder>(navigator.ShowEditReminder, null);
            DeleteReminderCommand = new DelegateCommand<ReminderDescriptionViewModel>(DeleteReminder, null);
            ReminderEnabledToggleCommand = new DelegateCommand<ReminderDescriptionViewModel>(ToggleReminderEnabled, null);

            LoadReminders();
        }

        public void LoadReminders()
        {
            // The old rows are copied before Replace so they are still reachable for disposal once
            // the new ones have been swapped in.
            List<ReminderDescriptionViewModel> previous = _reminders.ToList();
            _reminders.Replace(_reminderRepository.GetReminders()
                .Select<IReminder, ReminderDescriptionViewModel>(ViewModelConverter.Convert)
                .ToList());
            DisposableExtensions.DisposeAll(previous);
        }

        private void DeleteReminder(ReminderDescriptionViewModel reminder)
        {
            // The row is removed last, after the repository and the alarm builder have both been
            // told.
            _reminderRepository.Delete(reminder.Reminder);
            _alarmBuilder.StopNotificationFor(reminder.Reminder);
            _reminders.Remove(reminder);
        }

        private void ToggleReminderEnabled(ReminderDescriptionViewModel reminder)
        {
            // The Enabled setter also calls SetEnabled on the wrapped reminder, so the Save that
            // follows stores the new state. Turning on schedules a notification; turning off
            // updates the schedule and then stops the current notification.
            reminder.Enabled = !reminder.Enabled;
            _reminderRepository.Save(reminder.Reminder);
            if (reminder.Enabled)
            {
                _reminderScheduler.ScheduleNotificationFor(reminder.Reminder);
                return;
            }
            _reminderScheduler.UpdateScheduleForReminder(reminder.Reminder);
            _alarmBuilder.StopNotificationFor(reminder.Reminder);
        }

        public override void Dispose()
        {
            // Rows are disposed before the base class cleans up.
            DisposableExtensions.DisposeAll(_reminders);
            base.Dispose();
        }
    }
}
