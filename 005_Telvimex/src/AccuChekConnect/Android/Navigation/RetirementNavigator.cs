/*
 * Closes the retirement screen by finishing the activity the tracker reports as current.
 */
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class RetirementNavigator : NavigatorBase, IRetirementNavigator
    {
        private readonly IActivityTracker _activityTracker;

        public RetirementNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
            _activityTracker = activityTracker;
        }

        /// <summary>
        /// Relies on the retirement activity being the current one. Whichever activity the tracker
        /// reports is the one that gets finished.
        /// </summary>
        public void DismissRetirement()
        {
            _activityTracker.CurrentActivity.Finish();
        }
    }
}
