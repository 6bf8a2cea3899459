/*
 * Fixed, inclusive ranges in mg/dL for glucose readings and for the target thresholds a user may
 * set, with separate bounds for single-target and dual-target setups and for the hypo threshold.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public static class BloodGlucoseRanges
    {
        /// <summary>
        /// These are the same 10 to 600 mg/dL limits that BgValue uses as Min and Max.
        /// </summary>
        public static readonly BgValueRange ValidRange = new BgValueRange(new Bg(10, BloodGlucoseUnit.Mgdl), new Bg(600, BloodGlucoseUnit.Mgdl));
        public static readonly BgValueRange SingleTargetHighValidRange = new BgValueRange(new Bg(90, BloodGlucoseUnit.Mgdl), new Bg(300, BloodGlucoseUnit.Mgdl));
        public static readonly BgValueRange SingleTargetLowValidRange = new BgValueRange(new Bg(60, BloodGlucoseUnit.Mgdl), new Bg(140, BloodGlucoseUnit.Mgdl));

        /// <summary>
        /// The dual low range (50 to 140) and the dual high range (100 to 270) overlap between 100
        /// and 140. These ranges alone do not keep low below high.
        /// </summary>
        public static readonly BgValueRange DualTargetHighValidRange = new BgValueRange(new Bg(100, BloodGlucoseUnit.Mgdl), new Bg(270, BloodGlucoseUnit.Mgdl));
        public static readonly BgValueRange DualTargetLowValidRange = new BgValueRange(new Bg(50, BloodGlucoseUnit.Mgdl), new Bg(140, BloodGlucoseUnit.Mgdl));

        public static readonly BgValueRange TargetHypoValidRange = new BgValueRange(new Bg(50, BloodGlucoseUnit.Mgdl), new Bg(100, BloodGlucoseUnit.Mgdl));
    }
}
