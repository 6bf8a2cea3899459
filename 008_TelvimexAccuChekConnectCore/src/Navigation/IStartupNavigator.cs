/*
 * Exits the app or opens its store page. Unlike the other navigators here, it does not extend
 * IBaseNavigator.
 */
namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface IStartupNavigator
    {
        void Exit();
        void OpenAppStorePage();
    }
}
