namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    /// <summary>
    /// Bits of the record-contents words of a bolus advice, as the bolus engine's records define
    /// them. The input members apply to the advice input's word, the output members to the
    /// output's word, so their values overlap.
    /// </summary>
    public enum RecordContent : ushort
    {
        // Input
        RecordContentConcentration = 1,
        RecordContentCarbAmount = 2,
        RecordContentHealthPercentage = 4,
        RecordContentInsulin = 8,
        RecordContentRecommendation = 64,
        RecordContentCorrectionBolus = 128,
        RecordContentMealBolus = 256,

        // Output
        RecordContentRecommendedCorrectionBolus = 1,
        RecordContentRecommendedMealBolus = 2,
        RecordContentRecommendedTotalBolus = 4,
        RecordContentCarbSuggestion = 8,
        RecordContentCurrentTarget = 16,
        RecordContentCorrectionMealIncrease = 32,
        RecordContentCorrectionDeltaBG = 64,
        RecordContentCurrentlyAllowedBG = 128,
        RecordContentCurrentDeltaBG = 256,
        RecordContentMaxAllowedBG = 512
    }
}
