using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    /// <summary>
    /// Advisor variant bound to IPlatformBolusCalculator2; identical to BolusCalculator1 except for
    /// the platform interface it requires, so the two can be registered side by side.
    /// </summary>
    public class BolusCalculator2 : BolusCalculatorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BolusCalculator2"/> class.
        /// </summary>
        /// <param name="platformBolusCalculator">Type of the bolus calculator provider.</param>
        /// <param name="defaults">default values from this instrument type</param>
        public BolusCalculator2(IPlatformBolusCalculator2 platformBolusCalculator, UserSettingsDefaults defaults)
            : base(platformBolusCalculator, defaults)
        {
        }
    }
}
