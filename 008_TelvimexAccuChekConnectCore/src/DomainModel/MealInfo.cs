namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// How a meal is described: by size, carbohydrate amount, calories or a fixed meal.
    /// </summary>
    public enum MealInfo
    {
        MealSize,
        Carbs,
        Calories,
        FixedMeal,
        NotSet,
        None = NotSet,
    }
}
