/*
 * Routes the app out of the splash screen. Each of the five methods starts its target (import,
 * licence agreement, home, setup or retirement) with finishCurrentActivity set, so the splash
 * screen is asked to close whichever way the app continues.
 */
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Android.Presentation.Settings;
using Telvimex.AccuChekConnect.Android.Presentation.Setup;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class SplashScreenNavigator : NavigatorBase, ISplashScreenNavigator
    {
        public SplashScreenNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        public void ShowImport()
        {
            StartActivity(typeof(ImportActivity), finishCurrentActivity: true);
        }

        public void ShowEula()
        {
            StartActivity(typeof(EulaActivity), finishCurrentActivity: true);
        }

        public void ShowHome()
        {
            StartActivity(typeof(HomeActivity), finishCurrentActivity: true);
        }

        public void ShowSetup()
        {
            StartActivity(typeof(SetupScreenActivity), finishCurrentActivity: true);
        }
        
        public void ShowRetirement()
        {
            // RetirementActivity is also reachable from HomeNavigator.ShowRetirementNotification,
            // which does not set finishCurrentActivity.
            StartActivity(typeof(RetirementActivity), finishCurrentActivity: true);
        }
    }
}
