namespace Telvimex.AccuChekConnect.Core.Math
{
    /// <summary>
    /// The outcome of one statistic; IsNaN when there was nothing to compute it from.
    /// </summary>
    public class StatsResult
    {
        public static readonly StatsResult NaN = new StatsResult(0M, true);

        public StatsResult(decimal result) : this(result, false)
        {
        }

        private StatsResult(decimal result, bool isNaN)
        {
            Result = result;
            IsNaN = isNaN;
        }

        public decimal Result { get; private set; }

        public bool IsNaN { get; private set; }
    }
}
