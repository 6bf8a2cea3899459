/*
 * Handles two choices for a three day test: push its start back by a day, or cancel the active
 * Tip. DeferThreeDay fetches the startable three day test and moves its start date and start date
 * text forward one day. It saves the test, resets the three day warning alarm and shifts any
 * stored reminder. It then navigates back whether or not a test was found. CancelTip stops the
 * active Tip through the test scheduler and opens the three day profile through the reports
 * navigator.
 */
using System;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Splat;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ThreeDayDeferViewModel : ScreenViewModel
    {
        public ICommand DeferThreeDayCommand { get; private set; }
        public ICommand CancelActiveTipCommand { get; private set; }

        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IStructuredTestReminderRepository _structuredTestReminderRepository;
        private readonly IReminderScheduler _reminderScheduler;
        private readonly ITestScheduler _testScheduler;
        private readonly IAlarmBuilder _alarmBuilder;
        private readonly IReportsNavigator _reportsNavigator;

        public ThreeDayDeferViewModel(IStructuredTestRepository structuredTestRepository, IStructuredTestReminderRepository structuredTestReminderRepository, 
                                      IReminderScheduler reminderScheduler, ITestScheduler testScheduler, IAlarmBuilder alarmBuilder, IReportsNavigator reportsNavigator)
        {
            _structuredTestRepository = structuredTestRepository;
            _structuredTestReminderRepository = structuredTestReminderRepository;
            _reminderScheduler = reminderScheduler;
            _testScheduler = testScheduler;
            _alarmBuilder = alarmBuilder;
            _reportsNavigator = reportsNavigator;
            DeferThreeDayCommand = new DelegateCommand(DeferThreeDay);
            CancelActiveTipCommand = new DelegateCommand(CancelTip);
        }

        private void DeferThreeDay()
        {
            ThreeDayTest scheduledTest = _structuredTestRepository.GetStartableThreeDayTest();
            // With no startable test, or one without a start date, nothing is changed, but the
            // screen still goes back.
            if (scheduledTest != null)
            {
                if (scheduledTest.GetStartDate() != null)
                {
                    // Rebuilds the start from its millisecond timestamp and adds
                    // TimeSpan.FromDays(1), which is exactly 24 hours.
                    DateTimeWrapper startDate = new DateTimeWrapper(scheduledTest.GetStartDate().TimeInMillisSinceJan1970).Add(TimeSpan.FromDays(1));
                    scheduledTest.SetStartDate(startDate);
                    // The displayed date text is regenerated from the new date so the two stay in
                    // step.
                    scheduledTest.SetStartDateText(UIDateTimeFormatter.DateTimeWrapperToDateString(startDate));
                    // The moved test is saved before the alarm and reminder are rescheduled from
                    // it.
                    _structuredTestRepository.SaveStructuredTest(scheduledTest);

                    RescheduleStructuredTestReminders(scheduledTest);
                }
            }
            _reportsNavigator.GoBack();
        }

        private void RescheduleStructuredTestReminders(ThreeDayTest scheduledTest)
        {
            // The warning alarm is reset from the updated test even when no reminder exists for
            // it.
            _alarmBuilder.SetAlarmForThreeDayWarning(scheduledTest);

            var structuredTestReminder = _structuredTestReminderRepository.GetReminderForTest(scheduledTest);
            if(structuredTestReminder == null)
            {
                return;
            }

            // The old notification is stopped before the reminder is shifted, saved and scheduled
            // again. This keeps the notification for the old time from remaining alongside the new
            // one.
            _alarmBuilder.StopNotificationForTest(structuredTestReminder);
            structuredTestReminder.DeferOneDay();
            _structuredTestReminderRepository.SaveForTest(structuredTestReminder);
            _reminderScheduler.ScheduleNotificationForTest(structuredTestReminder);
        }

        private void CancelTip()
        {
            _testScheduler.StopActiveTip();
            _reportsNavigator.ShowThreeDayProfile();
        }
    }
}
