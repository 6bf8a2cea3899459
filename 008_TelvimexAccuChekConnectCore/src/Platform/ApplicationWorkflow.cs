/*
 * Runs three periodic background jobs from one timer: executing the active structured test,
 * reminder maintenance and a time update from the time receiver. Start creates the timer with a
 * 5-second first delay and a 30-second period. Each tick calls the three collaborators in a fixed
 * order, and Dispose releases the timer.
 */
using Telvimex.AccuChekConnect.Core.Application.Background;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.AccuChekConnect.Core.Utilities;
using System;

namespace Telvimex.AccuChekConnect.Core.Platform
{
    public class ApplicationWorkflow : IDisposable
    {
        private readonly ActiveStructuredTestExecutor _activeStructuredTestExecutor;
        private readonly IReminderCleaner _reminderCleaner;
        private readonly INistTimeReceiver _nistTimeReceiver;
        private Timer _timer;

        public ApplicationWorkflow(ActiveStructuredTestExecutor activeStructuredTestExecutor, IReminderCleaner reminderCleaner, INistTimeReceiver nistReceiver)
        {
            _activeStructuredTestExecutor = activeStructuredTestExecutor;
            _reminderCleaner = reminderCleaner;
            _nistTimeReceiver = nistReceiver;
        }

        public void Start()
        {
            // Start may be called only once per instance. Dispose does not clear _timer, so
            // calling Start again after Dispose still throws.
            if (_timer != null)
            {
                throw new InvalidOperationException("Workflow is already running.");
            }

            _timer = new Timer(OnTimerTick, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// The three jobs run in sequence within one tick. If one throws, the jobs after it are
        /// skipped for that tick.
        /// </summary>
        private void OnTimerTick(object state)
        {
            _activeStructuredTestExecutor.Execute();
            _reminderCleaner.PerformReminderMaintenance();
            _nistTimeReceiver.GetAndUpdateTime();
        }

        public void Dispose()
        {
            // Calling Dispose before Start has no timer to release and does nothing.
            if (_timer != null)
            {
                _timer.Dispose();
            }
        }
    }
}
