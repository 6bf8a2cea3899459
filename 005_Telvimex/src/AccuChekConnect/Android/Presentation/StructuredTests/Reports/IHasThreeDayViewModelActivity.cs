namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;

    /// <summary>
    /// A tab of the three-day report screen: the parent hands it the report view model and then
    /// asks it to show the current test.
    /// </summary>
    public interface IHasThreeDayViewModelActivity
    {
        IHasThreeDayViewModel ViewModel { get; }

        void Refresh();
    }
}
