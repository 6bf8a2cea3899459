/*
 * Decides where bolus advice starts. It finds the latest entry through the entry time repository
 * and the log book. If that entry qualifies for a recommendation and its BG is below the user's
 * hypo target, it publishes a critical-dialog message and shows a hypo recommendation at once. For
 * carb counting this goes through navigation, and for the fixed meal advisor through the
 * recommendation view model. In every other case it runs the caller's callback, which Execute uses
 * to open the active advisor's inputs screen.
 */
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core;
using System;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class GetBolusAdviceCommand : IGetBolusAdviceCommand
    {
        private readonly IBolusNavigator _bolusNavigator;
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IEntryTimeRepository _entryTimeRepository;
        private readonly IRecommendationStatusHelper _recommendationStatusHelper;
        private readonly IUserSettings _userSettings;
        private readonly ITinyMessengerHub _messengerHub;
        private readonly IAdvisorRecommendationViewModel _advisorRecommendationViewModel;

        public GetBolusAdviceCommand(IBolusNavigator bolusNavigator,
                                    ILogBookEntryRepository logBookEntryRepository,
                                    IEntryTimeRepository entryTimeRepository,
                                    IRecommendationStatusHelper recommendationStatusHelper,
                                    IUserSettings userSettings,
                                    IAdvisorRecommendationViewModel advisorRecommendationViewModel,
                                    ITinyMessengerHub messengerHub)
        {
            _advisorRecommendationViewModel = advisorRecommendationViewModel;
            _bolusNavigator = bolusNavigator;
            _logBookEntryRepository = logBookEntryRepository;
            _entryTimeRepository = entryTimeRepository;
            _recommendationStatusHelper = recommendationStatusHelper;
            _userSettings = userSettings;
            _messengerHub = messengerHub;
        }

        /// <summary>
        /// True when started from the home screen: the inputs screen of the advisor in use opens
        /// unless the latest entry is a hypo. Otherwise (a meter transfer) only the hypo path runs.
        /// </summary>
        public void Execute(bool isNotified)
        {
            GetBolusAdviceForLatestEntry(() =>
            {
                if (!isNotified)
                {
                    return;
                }

                // The advisor setting is read when the callback runs, so the inputs screen always
                // matches the current setting.
                if (_userSettings.UseFixedMealAdvisor)
                {
                    _bolusNavigator.ShowFixedMealAdviceInputs();
                }
                else
                {
                    _bolusNavigator.ShowCarbCountingAdviceInputs();
                }
            });
        }

        private void GetBolusAdviceForLatestEntry(Action navigateToAdviceInputsScreen)
        {
            var latestEntryTime = _entryTimeRepository.GetLatestEntryTime();
            // With no recorded entry time there is nothing to check for a hypo, so the inputs path
            // runs at once.
            if (latestEntryTime == null)
            {
                navigateToAdviceInputsScreen.Invoke();
                return;
            }

            // An id with no stored entry yields null here, which GetBolusAdviceForEntry treats
            // like a non-hypo entry.
            var latestEntry = _logBookEntryRepository.GetEntry(latestEntryTime.GetEntryUUID());
            GetBolusAdviceForEntry(navigateToAdviceInputsScreen, latestEntry);
        }

        private void GetBolusAdviceForEntry(Action navigateToAdviceInputsScreen, LogBookEntry latestEntry)
        {
            // The null test comes first because both later checks read the entry. Example: BG 60
            // mg/dL with a hypo target of 70 takes the hypo path; exactly 70 goes to the inputs,
            // since the comparison is strict.
            if (latestEntry == null || !_recommendationStatusHelper.IsEntryForRecommendation(latestEntry) ||
                !IsBelowTargetBgHypo(latestEntry))
            {
                navigateToAdviceInputsScreen.Invoke();
            }
            else
            {
                // Both branches publish the critical-dialog message before showing anything. Carb
                // counting navigates to the recommendation screen, while the fixed meal advisor
                // has the injected view model build the recommendation without navigating from
                // here.
                if (!_userSettings.UseFixedMealAdvisor)
                {
                    _messengerHub.Publish(new PresentingCriticalDialogMessage());
                    _bolusNavigator.ShowAdviceRecommendation(BuildHypoAdviceInputs(latestEntry));
                }
                else
                {
                    _messengerHub.Publish(new PresentingCriticalDialogMessage());
                    _advisorRecommendationViewModel.SetData(BuildHypoAdviceInputs(latestEntry));
                    _advisorRecommendationViewModel.GenerateRecommendation();
                }
            }
        }

        private bool IsBelowTargetBgHypo(LogBookEntry logBookEntry)
        {
            // An entry without a BG value is never a hypo; both sides are compared in mg/dL, so
            // the user's display unit does not change the result.
            return logBookEntry.BgValue.HasBgValue &&
                   logBookEntry.BgValue.DomainValue.ValueInMgdl() < _userSettings.BgTargetHypo.ValueInMgdl();
        }

        private AdvisorInputs BuildHypoAdviceInputs(LogBookEntry logBookEntry)
        {
            // The inputs are built from the entry itself and flagged as coming from this hypo
            // check.
            return new AdvisorInputs(logBookEntry)
            {
                FromHypoWarning = true
            };
        }
    }
}
