namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The period the logbook shows.
    /// </summary>
    public enum DiaryDateRange
    {
        Last3Days,
        Last7Days,
        Last30Days,
        Custom
    }
}
