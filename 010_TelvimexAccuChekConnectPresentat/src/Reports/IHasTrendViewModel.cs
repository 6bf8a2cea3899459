/*
 * Holder of a settable trend reports view model.
 */
namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    public interface IHasTrendViewModel
    {
        BgTrendReportsViewModel TrendViewModel { get; set; }
    }
}
