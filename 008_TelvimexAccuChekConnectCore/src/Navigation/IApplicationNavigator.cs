using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    /// <summary>
    /// Navigation that any part of the app may start: adding an entry and the structured-test
    /// dialogs.
    /// </summary>
    public interface IApplicationNavigator : IBaseNavigator
    {
        void ShowAddEntry();
        void ShowAddEntry(object data);
        void ShowCancelTipOrDeferThreeday();
        void ShowThreeDayExtendDialog(Day expiredDay);
        void ShowThreeDayStoppedDialog(string reasonForStopping);
    }
}
