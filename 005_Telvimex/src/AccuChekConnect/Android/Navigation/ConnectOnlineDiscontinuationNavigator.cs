/*
 * Closes the discontinuation dialog by finishing whatever activity the tracker reports as current.
 */
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class ConnectOnlineDiscontinuationNavigator : NavigatorBase, IConnectOnlineDiscontinuationNavigator
    {
        private readonly IActivityTracker _activityTracker;

        public ConnectOnlineDiscontinuationNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
            _activityTracker = activityTracker;
        }

        /// <summary>
        /// Works only if the dialog's activity is in front when this is called. Any other activity
        /// at the top would be finished instead.
        /// </summary>
        public void DismissDialog()
        {
            _activityTracker.CurrentActivity.Finish();
        }
    }
}
