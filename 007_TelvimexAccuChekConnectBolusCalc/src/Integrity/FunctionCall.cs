/*
 * Holds the two names that each test's FunctionCall string is compared against, by exact string
 * equality.
 */
namespace Telvimex.AccuChekConnect.BolusCalculator.Integrity
{
    public static class FunctionCall
    {
        public const string ComputeRecommendedTotalBolus = "compute_recommended_total_bolus";
        public const string ComputeCarbohydrateSuggestion = "compute_carbohydrate_suggestion";
    }
}
