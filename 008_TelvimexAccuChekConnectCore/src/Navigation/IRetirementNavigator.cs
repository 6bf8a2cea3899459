/*
 * Two dialog navigators, each adding only its own dismiss action to the base navigator.
 */
namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface IRetirementNavigator : IBaseNavigator
    {
        void DismissRetirement();
    }

    public interface IConnectOnlineDiscontinuationNavigator : IBaseNavigator
    {
        void DismissDialog();
    }
}
