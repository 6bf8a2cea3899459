/*
 * Moves the user on from the licence-agreement screen. Every forward method starts its target with
 * finishCurrentActivity set, while Exit and Dismiss call Finish on the current activity directly.
 */
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.AppIntro;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Android.Presentation.Settings;
using Telvimex.AccuChekConnect.Android.Presentation.Setup;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class EulaNavigator : NavigatorBase, IEulaNavigator
    {
        public EulaNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        public void ShowImport()
        {
            StartActivity(typeof(ImportActivity), finishCurrentActivity: true);
        }

        public void ShowHomeScreen(bool clearBackstack = false)
        {
            // ShowHomeScreen and GoHomeAfterImport start HomeActivity in the same way.
            StartActivity(typeof(HomeActivity), finishCurrentActivity: true);
        }

        public void ShowUpgrader()
        {
            StartActivity(typeof(UpgraderActivity), finishCurrentActivity: true);
        }

        public void Exit()
        {
            // This calls Finish on the activity itself rather than on a base helper, and Dismiss
            // does the same.
            CurrentActivity.Finish();
        }

        public void GoHomeAfterImport()
        {
            StartActivity(typeof(HomeActivity), finishCurrentActivity: true);
        }

        public void ShowAppIntro()
        {
            // The payload is the bare boolean true, here for AppIntroActivity and in
            // ShowSetupScreen for SetupScreenActivity; SettingsNavigator opens both of these with
            // no payload.
            StartActivity(typeof(AppIntroActivity), finishCurrentActivity: true, data: true);
        }

        public void ShowSetupScreen()
        {
            StartActivity(typeof(SetupScreenActivity), finishCurrentActivity: true, data: true);
        }

        public void Dismiss()
        {
            CurrentActivity.Finish();
        }
    }
}
