namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The event a BgEvent belongs to, without its before/after side.
    /// </summary>
    public enum BgEventGroup
    {
        None,
        Breakfast,
        Lunch,
        Dinner,
        Snack,
        Bedtime,
        Fasting,
        Exercise,
        Insulin,
        HighBg,
        LowBg,
        Other,
        BeforeMeal = None,
    }
}
