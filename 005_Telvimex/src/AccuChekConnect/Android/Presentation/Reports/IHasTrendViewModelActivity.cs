namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    using Telvimex.AccuChekConnect.Presentation.Reports;

    /// <summary>
    /// A tab of the trend report screen: the parent hands it its trend view model and then asks it
    /// to show the current data.
    /// </summary>
    public interface IHasTrendViewModelActivity
    {
        IHasTrendViewModel ViewModel { get; }

        void Refresh();
    }
}
