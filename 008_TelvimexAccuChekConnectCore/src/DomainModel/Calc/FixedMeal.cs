namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// A meal for the fixed-meal advisor, which gives a set dose per meal instead of counting
    /// carbohydrates.
    /// </summary>
    public enum FixedMeal
    {
        NoMeal,
        Breakfast,
        Lunch,
        Dinner,
        Snack,
        CorrectionBolus
    }
}
