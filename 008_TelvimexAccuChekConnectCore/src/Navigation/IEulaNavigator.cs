/*
 * Navigation from the licence agreement onward: import, upgrader, intro, set-up or home, or
 * exiting or dismissing it.
 */
namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface IEulaNavigator : IBaseNavigator
    {
        void ShowImport();
        void ShowHomeScreen(bool clearBackstack = false);
        void ShowUpgrader();
        void Exit();
        void GoHomeAfterImport();
        void ShowAppIntro();
        void ShowSetupScreen();
        void Dismiss();
    }
}
