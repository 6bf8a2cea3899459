namespace Telvimex.AccuChekConnect.Core.Navigation
{
    /// <summary>
    /// What every screen navigator can do: go back (optionally handing data to the previous
    /// screen), go home, or refresh the previous screen's data without leaving.
    /// </summary>
    public interface IBaseNavigator
    {
        void GoBack();
        void GoBack(object resultData);
        void GoHome(bool clearHistory);
        void ResetCurrentData(object data);
    }
}
