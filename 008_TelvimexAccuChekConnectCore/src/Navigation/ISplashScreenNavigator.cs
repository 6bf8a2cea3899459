/*
 * Screens the splash screen can lead to: import, licence, home, set-up or retirement.
 */
namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface ISplashScreenNavigator : IBaseNavigator
    {
        void ShowImport();
        void ShowEula();
        void ShowHome();
        void ShowSetup();
        void ShowRetirement();
    }
}
