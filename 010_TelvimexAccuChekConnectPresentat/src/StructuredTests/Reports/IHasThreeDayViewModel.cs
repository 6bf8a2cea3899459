/*
 * Holder of a settable three-day test reports view model.
 */
namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public interface IHasThreeDayViewModel
    {
        ThreeDayTestReportsViewModel ThreeDayViewModel { get; set; }
    }
}
