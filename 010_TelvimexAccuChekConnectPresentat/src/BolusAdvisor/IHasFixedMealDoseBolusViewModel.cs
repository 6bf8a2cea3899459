/*
 * View model contract for assigning fixed meal doses. SetFixedMealDosage takes a FixedMeal and a
 * string value and returns a bool.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public interface IHasFixedMealDoseBolusViewModel
    {
        BolusSettings BolusSettings { get; }

        string InsulinUnitName { get; }
        string AssignMealValuesTitle { get; }

        bool SetFixedMealDosage(FixedMeal fixedMealEvent, string value);
    }
}
