/*
 * Runs the startup database integrity check and reacts to its result. ExecuteAsync awaits the
 * integrity checker. If that throws an AggregateException, the exception is logged and rethrown,
 * and startup state is left untouched. A false result makes the dialog builder show the startup
 * integrity error, with actions to open the app store page or exit. The startup state is then
 * marked as having finished its integrity check.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.Logging;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Presentation.Startup
{
    /// <summary>
    /// Workflow to execute during startup.
    /// </summary>
    public class StartupWorkflow
    {
        private readonly IStartupIntegrityChecker _integrityChecker;
        private readonly IStartupNavigator _navigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly StartupState _startupState;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartupWorkflow"/> class.
        /// </summary>
        /// <param name="integrityChecker">The integrity checker.</param>
        /// <param name="navigator">The navigator.</param>
        /// <param name="dialogBuilder">The dialog builder.</param>
        /// <param name="startupState">State of the startup.</param>
        public StartupWorkflow(
            IStartupIntegrityChecker integrityChecker,
            IStartupNavigator navigator,
            IDialogBuilder dialogBuilder,
            StartupState startupState)
        {
            _integrityChecker = integrityChecker;
            _navigator = navigator;

            _dialogBuilder = dialogBuilder;
            _startupState = startupState;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public async Task ExecuteAsync()
        {
            var integrityCheckSucceeded = false;
            try
            {
                integrityCheckSucceeded = await _integrityChecker.ExecuteAsync();
            }
            catch (AggregateException ex)
            {
                // The message embeds the exception's text, and the exception object is also passed
                // to the logger.
                Logger.Log<StartupWorkflow>(string.Format("Exception occurred while checking the integrity {0}", ex), ex);
                // `throw;` keeps the original stack trace. Any other exception type also
                // propagates, but without being logged here.
                throw;
            }

            if (!integrityCheckSucceeded)
            {
                DisplayIntegrityError();
            }

            // This is set whether the check passed or failed, once the error dialog call has
            // returned.
            _startupState.IntegrityCheckDone = true;
        }

        private void DisplayIntegrityError()
        {
            // The first callback opens the app store page and the second exits. Which button runs
            // which action is decided by the dialog builder.
            _dialogBuilder.ShowStartupIntegrityError(() => _navigator.OpenAppStorePage(), () => _navigator.Exit());
        }
    }
}
