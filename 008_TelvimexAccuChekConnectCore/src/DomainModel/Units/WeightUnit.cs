/*
 * Units a weight is entered or shown in: kilograms or pounds.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel.Units
{
    public enum WeightUnit
    {
        Kg,
        Lbs
    }
}
