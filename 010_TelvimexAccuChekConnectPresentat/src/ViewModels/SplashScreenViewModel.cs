/*
 * Keeps the splash screen up for at least one second and then routes startup. SplashScreenTimer
 * runs a one-second delay once and queues callbacks until it runs out; callbacks registered after
 * expiry run at once on the caller's thread. SplashScreenViewModel starts the timer in its
 * constructor. Once the integrity checker reports success, it waits on the timer before choosing a
 * screen, so navigation needs both a successful check and the elapsed second.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class SplashScreenTimer : ISplashScreenTimer
    {
        private readonly TimeSpan _displayTime = TimeSpan.FromSeconds(1);
        private readonly object _timerLock = new object();
        private readonly List<Action> _expiredCallbacks = new List<Action>();
        private bool _timerExpired;
        private bool _timerStarted;

        public void Start()
        {
            // Later calls return here, so the delay is scheduled only once per timer.
            if (_timerStarted)
            {
                return;
            }
            _timerStarted = true;
            // The continuation runs on the thread pool and only if the delay completed normally,
            // so the queued callbacks run off the calling thread.
            Task.Delay(_displayTime).ContinueWith(task => TimerExpired(), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
        }

        public void WhenExpired(Action expiredCallback)
        {
            // The lock makes the expiry check and the registration one step, so a callback is
            // either queued before expiry or invoked directly and never dropped.
            lock (_timerLock)
            {
                if (!_timerExpired)
                {
                    _expiredCallbacks.Add(expiredCallback);
                    return;
                }
            }
            // Runs outside the lock, on the thread that registered it.
            expiredCallback.Invoke();
        }
        private void TimerExpired()
        {
            lock (_timerLock)
            {
                // Once the flag is set under the lock, WhenExpired stops queuing, so the list can
                // be walked outside the lock without new entries arriving.
                _timerExpired = true;
            }
            foreach (var action in _expiredCallbacks)
            {
                action.Invoke();
            }
            // Clearing drops the references to callbacks that have already run.
            _expiredCallbacks.Clear();
        }

    }
    
    public class SplashScreenViewModel : ScreenViewModel
    {
        private readonly ISplashScreenNavigator _navigator;
        private readonly Startup.IStartupIntegrityChecker _integrityChecker;
        private readonly ISplashScreenTimer _splashScreenTimer;
        private readonly IUserSettings _userSettings;
        private readonly IRetirementManager _retirementManager;
        private readonly StartupState _startupState;

        public SplashScreenViewModel(ISplashScreenNavigator splashScreenNavigator, Startup.IStartupIntegrityChecker integrityChecker, ISplashScreenTimer splashScreenTimer, IUserSettings userSettings, IRetirementManager retirementManager, StartupState startup)
        {
            _navigator = splashScreenNavigator;
            _integrityChecker = integrityChecker;
            _splashScreenTimer = splashScreenTimer;
            _userSettings = userSettings;
            _retirementManager = retirementManager;

            // The timer starts at construction, so the second counts down while the integrity
            // check runs.
            _splashScreenTimer.Start();
            _startupState = startup;
            // Navigation starts only from this success callback, which then waits for the timer as
            // well.
            _integrityChecker.NotifyOnSuccess(IntegrityCheckFinished);
        }

        void IntegrityCheckFinished()
        {
            _splashScreenTimer.WhenExpired(NavigateFromSplash);
        }

        void NavigateFromSplash()
        {
            // Retirement takes precedence over everything. An unaccepted EULA goes to the EULA
            // screen. With it accepted, an attempted import comes before setup, and setup before
            // home.
            if (_retirementManager.HasRetired)
            {
                _navigator.ShowRetirement();
                return;
            }

            if (_userSettings.HasAcceptedEula)
            {
                if (_startupState.ImportAttempted)
                {
                    // When import is shown, setup or home is not navigated to as well.
                    _navigator.ShowImport();
                    return;
                }
                if (_userSettings.ShowSetupScreen())
                {
                    _navigator.ShowSetup();
                    return;
                }
                _navigator.ShowHome();
            }
            else
            {
                _navigator.ShowEula();
            }
        }


    }
}
