/*
 * Sorts a blood glucose reading into the Hypo, Low, InRange or High band, using thresholds read
 * from user settings on every call. CalculateRange picks the threshold set by the entry's
 * structured test type. Plain and pair tests use the general targets. Three-day tests use low and
 * high targets chosen by whether the entry is a pre-meal event, but they share the general hypo
 * threshold.
 */
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class BgRangeCalculator : IBgRangeCalculator
    {
        private readonly IUserSettings _userSettings;

        public BgRangeCalculator(IUserSettings userSettings)
        {
            _userSettings = userSettings;
        }

        public BgRange CalculateRange(LogBookEntry entry)
        {
            if (entry == null)
            {
                return BgRange.None;
            }

            // A null entry, and any test type not listed below, both give None.
            switch (entry.StructuredTestType)
            {
                case StructuredTestType.None:
                case StructuredTestType.Pair:
                    return CalculateTargetRange(entry.BgValue.DomainValue);
                case StructuredTestType.ThreeDay:
                    return Calculate3DPTargetRange(entry.BgValue.DomainValue, entry.IsPreMealEvent(false));
                default:
                    return BgRange.None;
            }
        }

        public BgRange CalculateTargetRange(Bg value)
        {
            if (value == null)
            {
                return BgRange.None;
            }
            // The checks run in order, so the bands are: below hypo, at least hypo and below low,
            // low up to and including high, and above high. For example, with thresholds 70, 80
            // and 140, a reading of 75 is Low, 140 is InRange and 141 is High.
            if (value < BgTargetHypo)
            {
                return BgRange.Hypo;
            }
            if (value < BgTargetLow)
            {
                return BgRange.Low;
            }
            if (value <= BgTargetHigh)
            {
                return BgRange.InRange;
            }
            return BgRange.High;
        }

        public BgRange Calculate3DPTargetRange(Bg value, bool isPreEvent)
        {
            // Both targets are read from settings before the null check, so a null value still
            // causes two settings lookups.
            var threeDayBgTargetLow = _userSettings.GetThreeDayBgTargetLow(isPreEvent);
            var threeDayBgTargetHigh = _userSettings.GetThreeDayBgTargetHigh(isPreEvent);

            if (value == null)
            {
                return BgRange.None;
            }
            if (value < BgTargetHypo)
            {
                return BgRange.Hypo;
            }
            if (value < threeDayBgTargetLow)
            {
                return BgRange.Low;
            }
            if (value <= threeDayBgTargetHigh)
            {
                return BgRange.InRange;
            }
            return BgRange.High;
        }

        private Bg BgTargetHypo { get { return _userSettings.BgTargetHypo; } }
        private Bg BgTargetLow { get { return _userSettings.BgTargetLow; } }
        private Bg BgTargetHigh { get { return _userSettings.BgTargetHigh; } }
    }
}
