namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// Size of a meal; NotSpecified means no choice was made, None that no meal was eaten.
    /// </summary>
    public enum MealSize
    {
        NotSpecified,
        None,
        Small,
        Medium,
        Large,
        Empty = None,
    }
}
