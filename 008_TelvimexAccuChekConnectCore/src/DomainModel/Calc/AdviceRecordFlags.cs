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
    /// Which parts an advice output holds (BolusCalculatorAdviceOutput.RecordContents), with the
    /// bits the engine behind the JNI binding sets (002, AdviceOutputRecord). A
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
        CurrentTarget = 16,
        CorrectionMealIncrease = 32,
        CorrectionDeltaBG = 64,
        CurrentlyAllowedBG = 128,
        CurrentDeltaBG = 256,
        MaxAllowedBG = 512,
        BG_OUTSIDE_AUTO_MODE = 1024
    }
}
