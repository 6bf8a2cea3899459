/*
 * Shows the user's active insulin amount as formatted text and keeps it current by polling.
 * UpdateActiveInsulin builds fresh inputs from the user settings and feeds them to the shared
 * advisor recommendation view model. It reads back the active insulin value, publishes the text on
 * the main dispatcher, then starts or restarts a timer. The timer period depends on the outcome:
 * five minutes after success, fifteen seconds after a failed recommendation, and one second while
 * the startup integrity check is still pending. Each tick dispatches another UpdateActiveInsulin,
 * so LoadData starts the cycle and StopTimers or Dispose ends it.
 */
namespace Telvimex.AccuChekConnect.Presentation.Main
{
    using System;
    using BolusAdvisor;
    using Core;
    using Core.Extensions;
    using Core.Extensions.Disposable;
    using Core.Navigation.Data;
    using Core.Persistence;
    using Core.Utilities;
    using Localization.App;
    using Logging;

    public class ActiveInsulinViewModel : ViewModelBase
    {
        private static readonly TimeSpan UpdateTimerPeriod = TimeSpan.FromMinutes(5.0);
        private static readonly TimeSpan ErrorRetryPeriod = TimeSpan.FromSeconds(15.0);
        private static readonly TimeSpan IntegrityCheckNotDoneRetryPeriod = TimeSpan.FromSeconds(1.0);
        /// <summary>
        /// MaxValue marks that no timer is running, so any real period differs from it and forces a
        /// new timer; StopTimer restores it.
        /// </summary>
        private TimeSpan _currentTimerPeriod = TimeSpan.MaxValue;
        private readonly IAdvisorRecommendationViewModel _advisorRecommendationViewModel;
        private readonly IUserSettings _userSettings;
        private readonly StartupState _startupState;
        private readonly IMainDispatcher _mainDispatcher;
        /// <summary>
        /// Guards the shared advisor view model so that one calculation's SetData and
        /// GenerateRecommendation cannot interleave with another's.
        /// </summary>
        private readonly object _recommendationLock = new object();
        private Timer _activeInsulinTimer;
        private string _activeInsulin;

        public string ActiveInsulinText
        {
            get { return _activeInsulin; }
            private set { RaiseAndSetIfChanged(ref _activeInsulin, value); }
        }

        public bool ErrorEncountered => _advisorRecommendationViewModel.ErrorEncountered;

        public ActiveInsulinViewModel(
            IAdvisorRecommendationViewModel advisorRecommendationViewModel,
            IUserSettings userSettings,
            StartupState startupState,
            IMainDispatcher mainDispatcher)
        {
            _advisorRecommendationViewModel = advisorRecommendationViewModel;
            _userSettings = userSettings;
            _startupState = startupState;
            _mainDispatcher = mainDispatcher;

            // Both flags are set once on the advisor view model, before LoadData can run any
            // calculation through it.
            _advisorRecommendationViewModel.DoNotGoBackOnError = true;
            _advisorRecommendationViewModel.SuppressNonResettingErrorDialogs = true;
        }

        public void LoadData()
        {
            UpdateActiveInsulin();
        }

        private void UpdateActiveInsulinOnUiThread()
        {
            // Timer ticks arrive here, so the whole update, including the advisor calculation,
            // runs through the main dispatcher.
            _mainDispatcher.Invoke(UpdateActiveInsulin);
        }

        private void UpdateActiveInsulin()
        {
            // The startup integrity check may not have finished, which would cause saved data to be unavailable to
            // the ActiveInsulin calculation - this would result in the active insulin amount appearing as zero even 
            // though the actual amount may not be zero. Delay calculating the amount until the check has finished.
            if (_startupState.IntegrityCheckDone)
            {
                string amountText;
                bool calculationSuccessful = TryCalculateActiveInsulin(out amountText);

                DisplayActiveInsulinAmount(amountText, calculationSuccessful ? UpdateTimerPeriod : ErrorRetryPeriod);
            }
            else
            {
                Logger.Log<ActiveInsulinViewModel>("SetActiveInsulinText: Startup integrity check has not finished " +
                                                   "- delaying active insulin calculation");

                // Shows the placeholder and polls every second until IntegrityCheckDone turns
                // true; the next update then switches to the normal or error period.
                DisplayActiveInsulinAmount(GetEmptyActiveInsulinString(), IntegrityCheckNotDoneRetryPeriod);
            }
        }

        private string GetEmptyActiveInsulinString()
        {
            // The units argument is empty, so only the EmptyField placeholder fills the amount
            // slot.
            return string.Format(AppResources.HomeActiveInsulin, AppResources.EmptyField, string.Empty);
        }

        private bool TryCalculateActiveInsulin(out string activeInsulinText)
        {
            // A new log book entry built from the current user settings supplies the advisor
            // inputs on every call.
            var advisorInputs = new AdvisorInputs(new Core.DomainModel.LogBookEntry(_userSettings));

            lock (_recommendationLock)
            {
                _advisorRecommendationViewModel.SetData(advisorInputs);

                if (_advisorRecommendationViewModel.GenerateRecommendation())
                {
                    // Invert the sign of the value to show how the pump "uses" up insulin
                    var activeInsulin = 0.0f;

                    // When the value is not a real number, the display stays at 0.0. Otherwise an
                    // advisor value of -1.5 is negated and formatted with "#0.0" as "1.5", and
                    // -0.5 becomes "0.5" because the pattern keeps one integer digit.
                    if (_advisorRecommendationViewModel.ActiveInsulin.IsRealNumber())
                    {
                        activeInsulin = -_advisorRecommendationViewModel.ActiveInsulin;
                    }

                    activeInsulinText = string.Format(
                        AppResources.HomeActiveInsulin, 
                        activeInsulin.ToString("#0.0"),
                        AppResources.EntryInsulinUnits);

                    return true;
                }
            }

            // Reached when GenerateRecommendation returns false; the false return makes the caller
            // retry after ErrorRetryPeriod.
            activeInsulinText = GetEmptyActiveInsulinString();
            return false;
        }

        private void DisplayActiveInsulinAmount(string text, TimeSpan pollingTime)
        {
            _mainDispatcher.Invoke(() => ActiveInsulinText = text);
            // This runs after every update, but StartTimer only replaces the timer when the period
            // changes.
            StartTimer(pollingTime);
        }

        private void StartTimer(TimeSpan desiredPeriod)
        {
            // A running timer with the same period is kept, so repeated successes reuse one
            // five-minute timer. A switch from success to failure disposes that timer and creates
            // a fifteen-second one.
            if (_activeInsulinTimer == null || _currentTimerPeriod != desiredPeriod)
            {
                StopTimer();
                // desiredPeriod is passed as both the first delay and the repeat interval.
                _activeInsulinTimer = new Timer(o => UpdateActiveInsulinOnUiThread(), null, desiredPeriod, desiredPeriod);
                _currentTimerPeriod = desiredPeriod;
            }
        }

        private void StopTimer()
        {
            _activeInsulinTimer.SafeDispose();
            _activeInsulinTimer = null;
            _currentTimerPeriod = TimeSpan.MaxValue;
        }

        public void StopTimers()
        {
            StopTimer();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Stopping the timer here means no further tick dispatches an update into the disposed
            // view model.
            StopTimer();
        }
    }
}
