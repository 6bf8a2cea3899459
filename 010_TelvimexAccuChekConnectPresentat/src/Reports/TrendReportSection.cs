/*
 * The four trend report sections: graph, statistics, table and share.
 */
namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    public enum TrendReportSection
    {
        Graph,
        Statistics,
        Table,
        Share
    }
}
