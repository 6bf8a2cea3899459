/*
 * Base for recommendation screens that count down how long an advice stays valid. StartTimer sets
 * AdviceTimeLeft from the recommendation status helper when the log book entry holds a meter BG
 * reading, then lowers it by one second per tick on the main dispatcher. At zero the timer stops
 * and a dialog either goes back or clears the meal and reopens the entry for editing. StopTimer
 * and Dispose release the timer; subclasses supply LogBookEntry and may override the carb range
 * check.
 */
using System;
using Splat;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Core.Navigation;
using System.ComponentModel;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Presentation.LogBook;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public abstract class BaseRecommendationViewModel : ScreenViewModel, IHasAdviceTimeLeft, INotifyPropertyChanged
    {
        protected readonly IBolusNavigator _bolusNavigator;
        protected readonly IDialogBuilder _dialogBuilder;
        protected readonly IRecommendationStatusHelper _recommendationStatusHelper;

        private IDisposable _remainingTimeTimer;
        private TimeSpan? _adviceTimeLeft;

        protected readonly IMainDispatcher _dispatcher;

        public abstract LogBookEntry LogBookEntry { get; }

        /// <summary>
        /// Together with MaxCarbAmount this gives the inclusive range 0 to 240 g that
        /// AreCarbsWithinRange checks.
        /// </summary>
        protected readonly Carb MinCarbAmount = new Carb(0, CarbUnit.Grams);
        protected readonly Carb MaxCarbAmount = new Carb(240, CarbUnit.Grams);

        public bool HasBGReading
        {
            get { return CheckForBGReading(LogBookEntry); } 
        }

        public TimeSpan? AdviceTimeLeft
        {
            get { return _adviceTimeLeft; }
            private set { RaiseAndSetIfChanged(ref _adviceTimeLeft, value); }
        }

        protected BaseRecommendationViewModel(IBolusNavigator bolusNavigator, 
                                              IDialogBuilder dialogBuilder, 
                                              IRecommendationStatusHelper recommendationStatusHelper,
                                              IMainDispatcher dispatcher)
        {
            _bolusNavigator = bolusNavigator;
            _dialogBuilder = dialogBuilder;
            _recommendationStatusHelper = recommendationStatusHelper;
            _dispatcher = dispatcher;
        }

        public void StartTimer()
        {
            // Any timer left from an earlier start is released first, so a restart does not leave
            // a second countdown running.
            _remainingTimeTimer.SafeDispose();

            if (HasBGReading)
            {
                AdviceTimeLeft = _recommendationStatusHelper.CalculateRemainingAdviceTime(LogBookEntry);
                // Due time and period are both one second, so the first decrement comes one second
                // after the start value is shown.
                _remainingTimeTimer = new Timer(returnValue => _dispatcher.Invoke(new Action(UpdateRemainingTime)), null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            }
            else
            {
                // Without a meter BG reading no countdown runs and the remaining time is cleared.
                AdviceTimeLeft = null;
            }
        }

        public void StopTimer()
        {
            if (_remainingTimeTimer != null)
            {
                _remainingTimeTimer.Dispose();
                _remainingTimeTimer = null;
            }
        }

        /// <summary>
        /// Each tick takes one second off; a start value of 0:00:03 reaches zero on the third tick.
        /// The &lt;= 0 test also catches a start value already at or below zero on the first tick.
        /// </summary>
        private void UpdateRemainingTime()
        {
            _dispatcher.Invoke(new Action(() =>
            {
                AdviceTimeLeft = AdviceTimeLeft.Value.Subtract(TimeSpan.FromSeconds(1));
                if(AdviceTimeLeft.Value.TotalSeconds <= 0)
                {
                    StopTimer();
                    ShowTimeExpiredDialog();
                }
            }));
        }

        /// <summary>
        /// A Cancel result only navigates back; any other result clears the meal before handing the
        /// entry to the editor, so the expired advice's meal is not reused.
        /// </summary>
        private async void ShowTimeExpiredDialog()
        {
            var result = await _dialogBuilder.ShowConfirmOrCancelDialog(AppResources.TimeExpired,
                AppResources.RecommendationExpiredDescription, AppResources.AddNewEntry, AppResources.BtnCancel);

            if (result == ConfirmCancelDialogResult.Cancel)
            {
                _bolusNavigator.GoBack();
            }
            else
            {
                LogBookEntry.Meal = Meal.Default; //Clear meal of outdated advice.
                _bolusNavigator.CancelAdviceAndEditEntry(LogBookEntry);
            }
        }

        protected virtual bool AreCarbsWithinRange(Carb value)
        {
            // A null amount is out of range; with the default limits 240 g passes and 240.5 g
            // fails.
            return value != null && value.ValueInGram() >= MinCarbAmount.ValueInGram() && value.ValueInGram() <= MaxCarbAmount.ValueInGram();
        }

        protected bool CheckForBGReading(LogBookEntry entry)
        {
            // A BG typed in by hand does not count; the entry must come from the meter and carry a
            // BG value.
            return (entry != null && (entry.FromMeter && entry.BgValue.HasBgValue));
        }

        public override void Dispose()
        {
            // The timer is stopped before the base class is disposed, so no further tick runs
            // against this view model.
            StopTimer();

            base.Dispose();
        }
    }
}
