/*
 * Gives the startup flow two ways out: closing the current activity, or opening this app's store
 * page.
 */
using Android.Content;
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class StartupNavigator : NavigatorBase, IStartupNavigator
    {
        public StartupNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper) 
            : base(activityTracker, homeNavigationHelper)
        {
        }

        public void Exit()
        {
            CurrentActivity.Finish();
        }

        public void OpenAppStorePage()
        {
            string storePackage = "market://details?id=" + CurrentActivity.PackageName;
            StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(storePackage)), finishCurrentActivity: true);
        }
    }
}
