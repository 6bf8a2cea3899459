/*
 * Runs four checks in order and, once all pass, releases the callbacks queued through
 * NotifyOnSuccess. Only a full pass sets the shared success flag, under the same lock
 * NotifyOnSuccess takes. A callback is therefore either queued for the run or called directly,
 * never both.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.BolusCalculator.Integrity;
using Telvimex.AccuChekConnect.BolusCalculator.Regression;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Presentation.Startup
{
    /// <summary>
    /// Runs the start-up checks: the database, the bolus calculator libraries' checksums, the
    /// calculators' integrity cases and their regression cases. Passes only when all pass; the
    /// first failure ends the run.
    /// </summary>
    public class StartupIntegrityChecker : IStartupIntegrityChecker
    {
        private readonly IDatabaseIntegrityTester _databaseIntegrityTester;
        private readonly IBolusCalculatorCrcTester _crcTester;
        private readonly IBolusCalculatorIntegrityTester _calculatorIntegrityTester;
        private readonly ICalculatorRegressionTester _regressionTester;
        private readonly List<Action> _successCallbacks = new List<Action>();
        private readonly object _lock = new object();
        private bool _succeeded;

        public StartupIntegrityChecker(
            IDatabaseIntegrityTester databaseIntegrityTester,
            IBolusCalculatorCrcTester crcTester,
            IBolusCalculatorIntegrityTester calculatorIntegrityTester,
            ICalculatorRegressionTester regressionTester)
        {
            _databaseIntegrityTester = databaseIntegrityTester;
            _crcTester = crcTester;
            _calculatorIntegrityTester = calculatorIntegrityTester;
            _regressionTester = regressionTester;
        }

        public async Task<bool> ExecuteAsync()
        {
            // The && short-circuits, so a failed check keeps the later ones from starting. The
            // regression test is synchronous, so Task.Run moves it onto the thread pool to keep it
            // from blocking the caller.
            var passed = await _databaseIntegrityTester.ExecuteTestAsync()
                         && await _crcTester.ExecuteTestAsync()
                         && await _calculatorIntegrityTester.ExecuteTestAsync()
                         && await Task.Run(() => _regressionTester.RunRegressionTest());

            // A failure leaves _succeeded false and the queue intact, so queued callbacks wait for
            // a later run that passes.
            if (!passed)
            {
                Logger.Log<StartupIntegrityChecker>("Start-up integrity check failed.");
                return false;
            }

            Action[] callbacks;
            // Setting the flag and taking the snapshot together means a racing NotifyOnSuccess
            // either lands in the snapshot or sees the flag and calls its callback itself.
            lock (_lock)
            {
                _succeeded = true;
                callbacks = _successCallbacks.ToArray();
                _successCallbacks.Clear();
            }

            // Callbacks run in registration order, outside the lock, so the lock is not held while
            // outside code runs.
            foreach (var callback in callbacks)
            {
                callback();
            }

            return true;
        }

        /// <summary>
        /// A callback registered after the check has passed runs at once.
        /// </summary>
        public void NotifyOnSuccess(Action successCallback)
        {
            lock (_lock)
            {
                if (!_succeeded)
                {
                    _successCallbacks.Add(successCallback);
                    return;
                }
            }

            successCallback();
        }
    }
}
