/*
 * Runs start-up maintenance whenever an OnBootReceivedMessage is published on the hub. The
 * constructor subscribes the handler and keeps its token, which Dispose releases to stop further
 * runs. Each message runs three steps in a fixed order: reminder maintenance, then
 * GetAndUpdateTime on the time receiver. Last, it sets the three-day warning alarm if the
 * repository returns a scheduled three-day test.
 */
using Telvimex.AccuChekConnect.Core.Application.Background;
using Telvimex.AccuChekConnect.Core.CustomAttributes;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Reminders;
using System;
using Autofac;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    [MessageHub]
    public class OnBootMessageHub : IDisposable
    {
        private readonly ITinyMessengerHub _messenger;
        private readonly IReminderCleaner _reminderCleaner;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly IAlarmBuilder _alarmBuilder;
        private readonly INistTimeReceiver _nistTimeReceiver;
        private readonly IDisposable _onBootSubscription;

        public OnBootMessageHub(
            ITinyMessengerHub messenger,
            IReminderCleaner reminderCleaner,
            IStructuredTestRepository structuredTestRepository,
            IAlarmBuilder alarmBuilder,
            INistTimeReceiver nistTimeReceiver)
        {
            _messenger = messenger;
            _reminderCleaner = reminderCleaner;
            _structuredTestRepository = structuredTestRepository;
            _alarmBuilder = alarmBuilder;
            _nistTimeReceiver = nistTimeReceiver;

            _onBootSubscription = _messenger.Subscribe<OnBootReceivedMessage>(OnBootMessageReceived);
        }

        public virtual void Dispose()
        {
            _onBootSubscription.Dispose();
        }

        /// <summary>
        /// The steps are plain sequential calls, so an exception thrown in one skips every step
        /// after it; for example, a failing reminder cleanup means no time update and no alarm.
        /// </summary>
        private void OnBootMessageReceived(OnBootReceivedMessage message)
        {
            PickupMissedReminders();
            UpdateNist();
            ScheduleThreeDayWarning();
        }

        private void UpdateNist()
        {
            _nistTimeReceiver.GetAndUpdateTime();
        }

        private void PickupMissedReminders()
        {
            _reminderCleaner.PerformReminderMaintenance();
        }

        private void ScheduleThreeDayWarning()
        {
            // A null result means no three-day test is scheduled, and then no alarm is set;
            // otherwise that test is handed to the alarm builder.
            ThreeDayTest scheduledthreeDayTest = _structuredTestRepository.GetScheduledThreeDayTest();
            if (scheduledthreeDayTest != null) _alarmBuilder.SetAlarmForThreeDayWarning(scheduledthreeDayTest);
        }
    }
}
