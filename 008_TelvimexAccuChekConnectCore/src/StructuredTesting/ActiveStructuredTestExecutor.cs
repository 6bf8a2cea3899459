/*
 * Runs one pass over the active structured tests (three-day and testing-in-pairs) through the
 * scheduler and turns each state change into user feedback. Prompts that need a user choice go out
 * as published messages, and expirations and completions show an error dialog or a toast. Any
 * change also publishes ActiveTestChangedMessage so the home-screen graphs refresh. The overlap
 * check comes first because its result decides whether pending tests may be started at the end of
 * the pass.
 */
using System.Collections.Generic;
using System.Linq;
using TinyMessenger;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.StructuredTesting
{
    public class ActiveStructuredTestExecutor
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ITestScheduler _testScheduler;
        private readonly ITinyMessengerHub _messenger;

        public ActiveStructuredTestExecutor(IDialogBuilder dialogBuilder, ITestScheduler testScheduler, ITinyMessengerHub messenger)
        {
            _dialogBuilder = dialogBuilder;
            _testScheduler = testScheduler;
            _messenger = messenger;
        }

        /// Execute each active structured test scheduling that is not yet expired.
        public void Execute()
        {
            // Set when the user is asked to cancel the pair test or defer the three-day test; it
            // stops StartPendingTests below, so nothing new starts in this pass.
            var isThreeDayCancelled = false;
            if (_testScheduler.WillStartingThreeDayOverlapActiveTip())
            {
                PromptUserToCancelTipOrDeferThreeDay();
                isThreeDayCancelled = true;
            }

            if (_testScheduler.ExpireActiveThreeDay())
            {
                DisplayThreeDayExpiredMessage();
                TriggerHomeScreenGraphsToRefresh();
            }
            else
            {
                // Individual days are checked only when the whole three-day test did not expire in
                // this call.
                CheckForDaysThatNeedToBeExpired();
            }

            if (_testScheduler.CompleteFinishedThreeDay())
            {
                _dialogBuilder.ShowToast(AppResources.CompletedThreeday);
                TriggerHomeScreenGraphsToRefresh();
            }

            CheckForTipPairsThatNeedToBeExpired();

            if (_testScheduler.CompleteFinishedTip())
            {
                _dialogBuilder.ShowToast(AppResources.EntryTipComplete);
                TriggerHomeScreenGraphsToRefresh();
            }
            if (!isThreeDayCancelled && _testScheduler.StartPendingTests())
            {
                TriggerHomeScreenGraphsToRefresh();
            }
        }

        private void CheckForDaysThatNeedToBeExpired()
        {
            var expiredDays = _testScheduler.ExpireDays().ToList();
            if (expiredDays.Any())
            {
                // Only the first expired day is offered for extension. If the five-day window
                // cannot stretch further, the whole three-day test is expired instead.
                if (_testScheduler.CanExtendActiveThreeDay())
                {
                    LaunchThreeDayExtendDialog(expiredDays.First());
                }
                else
                {
                    if (_testScheduler.ExpireActiveThreeDay())
                    {
                        DisplayThreeDayExpiredMessage();
                    }
                }
                // The refresh fires whenever any day expired, whichever branch ran.
                TriggerHomeScreenGraphsToRefresh();
            }
        }

        private void PromptUserToCancelTipOrDeferThreeDay()
        {
            _messenger.Publish(new ShowCancelTipOrDeferThreeDayMessage());
        }

        private void TriggerHomeScreenGraphsToRefresh()
        {
            Logger.Log<ActiveStructuredTestExecutor>("Triggering home screen graphs to refresh");
            _messenger.Publish(new ActiveTestChangedMessage(this));
        }

        private void DisplayThreeDayExpiredMessage()
        {
            _dialogBuilder.ShowErrors(new List<string> { ErrorResources.ErrorThreeDayExpired });
        }

        private void LaunchThreeDayExtendDialog(Day expiredDay)
        {
            _messenger.Publish(new ShowThreeDayExtendMessage(expiredDay.GetId()));
        }

        private void CheckForTipPairsThatNeedToBeExpired()
        {
            // One error message covers any number of pairs that expired in this pass.
            if (_testScheduler.ExpirePairs().Any())
            {
                _dialogBuilder.ShowErrors(new List<string> {ErrorResources.ErrorTipPairExpired});
                TriggerHomeScreenGraphsToRefresh();
            }
        }
    }
}
