/*
 * Units a calorie amount is entered or shown in.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel.Units
{
    public enum CalorieUnit
    {
        Kcal,
        Calorie
    }
}
