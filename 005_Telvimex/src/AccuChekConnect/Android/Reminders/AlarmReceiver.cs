/*
 * Receives alarm broadcasts and routes each one to a handler chosen by the extra key its Intent
 * carries. Weekly and structured-test reminders are loaded by id; the user is notified and the
 * next occurrence is scheduled. The three-day warning is shown only if the scheduled test still
 * lies ahead. Dependencies arrive through the constructor, and the static IntentFilter gives the
 * action and default category to register the receiver against. If the app has retired, leftover
 * data is dumped first, and dispatch still runs.
 */
using System.Collections.Generic;
using Android.Content;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Android.App;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Android.Extensions;

namespace Telvimex.AccuChekConnect.Android.Reminders
{
    public class AlarmReceiver : BroadcastReceiver
    {
        /// <summary>
        /// These strings must match the extras that AlarmBuilder and NotificationBuilder put on
        /// their Intents; AlarmBuilder writes the three-day key as a literal with the same value.
        /// </summary>
        public const string KeyForReminderId = "reminderId";
        public const string KeyForStructuredTestReminderId = "structuredTestReminderId";
        public const string KeyForThreeDayWarningReminder = "threeDayWarningReminder";

        private readonly IReminderRepository _reminderRepository;
        private readonly IStructuredTestReminderRepository _testReminderRepository;
        private readonly IReminderScheduler _scheduler;
        private readonly IReminderScheduleHistory _history;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly INotificationBuilder _notificationBuilder;
        private readonly IRetirementManager _retirementManager;
        /// <summary>
        /// Maps each extra key to its handler; OnReceive runs every handler whose key is present on
        /// the incoming Intent.
        /// </summary>
        private readonly Dictionary<string, System.Action<Intent>> _receivers;

        public static IntentFilter IntentFilter(Context context)
        {
            var result = new IntentFilter();
            result.AddAction<AlarmReceiver>(context);
            result.AddCategory(Intent.CategoryDefault);
            return result;
        }

        public AlarmReceiver(IReminderRepository repo, IStructuredTestReminderRepository testRepo, 
                             IReminderScheduler scheduler, IReminderScheduleHistory scheduleHistory,
                             IStructuredTestRepository structuredTestRepository, INotificationBuilder notificationBuilder,
                             IRetirementManager retirementManager)
        {
            _reminderRepository = repo;
            _testReminderRepository = testRepo;
            _scheduler = scheduler;
            _history = scheduleHistory;
            _structuredTestRepository = structuredTestRepository;
            _notificationBuilder = notificationBuilder;
            _retirementManager = retirementManager;

            _receivers = new Dictionary<string, System.Action<Intent>>
            {
                { KeyForReminderId, OnReceiveReminder},
                { KeyForStructuredTestReminderId, OnReceiveStructuredTestReminder },
                { KeyForThreeDayWarningReminder, OnReceiveThreeDayWarningReminder}
            };
        }

        private void OnReceiveReminder(Intent intent)
        {
            var bundle = intent.Extras;
            // The id is read with the same key that selected this handler, so the extra is known
            // to be present.
            var id = bundle.GetInt(KeyForReminderId);

            var reminder = _reminderRepository.LoadReminder(id);
            // A reminder deleted after its alarm was set loads as null; its expected occurrences
            // are then cleared from the schedule history so nothing keeps waiting on it.
            if (reminder != null)
            {
                // Notify first, then let the scheduler work out and set the next alarm for this
                // reminder.
                _scheduler.NotifyUserForReminder(reminder);
                _scheduler.UpdateScheduleForReminder(reminder);
            }
            else
            {
                //handle edge case where the repo doesn't contain the reminder
                _history.ClearExpectations(id);
            }
        }

        private void OnReceiveStructuredTestReminder(Intent intent)
        {
            var bundle = intent.Extras;
            var id = bundle.GetInt(KeyForStructuredTestReminderId);

            // Same flow as weekly reminders, using the structured-test repository and the
            // test-specific scheduler and history calls.
            var reminder = _testReminderRepository.LoadReminder(id);
            if (reminder != null)
            {
                _scheduler.NotifyUserForTestReminder(reminder);
                _scheduler.UpdateScheduleForTestReminder(reminder);
            }
            else
            {
                //Handle edge case where the repo doesn't contain the reminder
                _history.ClearExpectationsForTest(id);
            }
        }

        private void OnReceiveThreeDayWarningReminder(Intent intent)
        {
            // The intent carries no test id. The currently scheduled three-day test is read
            // instead, so a test rescheduled or removed since the alarm was set is what gets
            // checked.
            ThreeDayTest tdp = _structuredTestRepository.GetScheduledThreeDayTest();

            if (ShouldDisplayThreeDayWarningNotification(tdp))
            {
                _notificationBuilder.NotifyUserForThreeDayWarning(tdp);
            }
        }

        private static bool ShouldDisplayThreeDayWarningNotification(ThreeDayTest tdp)
        {
            // True only for an existing test that starts after now. For example, an alarm at 08:00
            // on the 9th for a test starting at 08:00 on the 10th passes; a cleared test or a past
            // start shows nothing.
            return tdp != null && tdp.GetStartDate().After(DateTimeWrapper.Now);
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // Runs before dispatch on every broadcast; retirement does not stop the handlers
            // below.
            if (_retirementManager.HasRetired)
            {
                _retirementManager.DumpPostRetirementData();
            }

            // Keys are checked independently, so an Intent carrying several of these extras
            // triggers several handlers, and one carrying none is ignored.
            foreach (var receiver in _receivers.Keys)
            {
                if (intent.HasExtra(receiver))
                {
                    _receivers[receiver](intent);
                }
            }
        }
    }
}
