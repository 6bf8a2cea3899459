using System;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Conditions of the reading an advice is for (BolusCalculatorAdviceInput.TestFlags).
    /// </summary>
    [Flags]
    public enum TestFlags : byte
    {
        None = 0,
        BGMeterFlagLo = 1,
        BGMeterFlagHi = 2,
        TestInHypo = 4,
        ONLY_FOR_CARB = 8
    }

    /// <summary>
    /// Which parts an advice input holds (BolusCalculatorAdviceInput.RecordContents).
    /// </summary>
    [Flags]
    public enum InputRecordContents : ushort
    {
        None = 0,
        BGValue = 1,
        NutritionalFactors = 2,
        HealthPercentage = 4,
        InsulinSuggestion = 8,
        UserSelectedCorrectionBolus = 16,
        UserSelectedMealBolus = 32,
        Confirmed = 64,
        HypoSymptoms = 128,
        AdditionalSensitiveFoodTags = 256
    }

    /// <summary>
    /// Which parts an advice output holds (BolusCalculatorAdviceOutput.RecordContents). A
    /// correction suggestion is the tuning of the reading, a meal suggestion the insulin for the
    /// carbohydrates.
    /// </summary>
    [Flags]
    public enum OutRecordContents : ushort
    {
        None = 0,
        CorrectionBolusSuggested = 1,
        TUNING_IN_RECORD = CorrectionBolusSuggested,
        MealBolusSuggested = 2,
        CARB_IN_RECORD = MealBolusSuggested,
        TotalBolusSuggested = 4,
        CarbSuggestion = 8,
        CurrentlyAllowedBG = 16,
        MaxAllowedBG = 32,
        BG_OUTSIDE_AUTO_MODE = 64
    }
}
