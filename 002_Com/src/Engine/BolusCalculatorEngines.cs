namespace Com.Telvimex.Reusable.Application.Engine
{
    /// <summary>
    /// Java side of the IBolusCalculatorJNI calculators: each instance owns one engine with its own
    /// history and current record, so the two calculators run side by side on separate state.
    /// </summary>
    public abstract class BolusCalculatorEngine
    {
        private readonly BolusAdviceEngine _engine = new BolusAdviceEngine();

        public void ResetBolusAdviceHistoryRecords()
        {
            _engine.ResetHistoryRecords();
        }

        public void ResetBolusAdviceCurrentRecord()
        {
            _engine.ResetCurrentRecord();
        }

        public short SetBolusAdviceHistoryRecords(AdviceInputRecord record)
        {
            return _engine.SetHistoryRecord(record);
        }

        public short SetBolusAdviceCurrentRecord(AdviceInputRecord record)
        {
            return _engine.SetCurrentRecord(record);
        }

        public short ComputeRecommendedTotalBolus(AdviceOutputRecord output)
        {
            return _engine.ComputeRecommendedTotalBolus(output);
        }

        public short ComputeCarbohydrateSuggestion(AdviceOutputRecord output)
        {
            return _engine.ComputeCarbohydrateSuggestion(output);
        }
    }

    /// <summary>Java side of com.telvimex.reusable.application.BolusCalculatorJNI1.</summary>
    [Java.Interop.JavaPeer("com/telvimex/reusable/application/BolusCalculatorJNI1")]
    public sealed class BolusCalculatorEngine1 : BolusCalculatorEngine
    {
    }

    /// <summary>Java side of com.telvimex.reusable.application.BolusCalculatorJNI2.</summary>
    [Java.Interop.JavaPeer("com/telvimex/reusable/application/BolusCalculatorJNI2")]
    public sealed class BolusCalculatorEngine2 : BolusCalculatorEngine
    {
    }
}
