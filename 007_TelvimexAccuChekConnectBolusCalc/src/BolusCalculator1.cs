using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    /// <summary>
    /// Advisor variant bound to IPlatformBolusCalculator1; all behaviour comes from
    /// BolusCalculatorBase, this type only fixes which platform interface the container must
    /// supply.
    /// </summary>
    public class BolusCalculator1 : BolusCalculatorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BolusCalculator1" /> class.
        /// </summary>
        /// <param name="platformBolusCalculator">Type of the bolus calculator provider.</param>
        /// <param name="defaults">default values from this instrument type</param>
        public BolusCalculator1(IPlatformBolusCalculator1 platformBolusCalculator, UserSettingsDefaults defaults)
            : base(platformBolusCalculator, defaults)
        {
        }
    }
}
