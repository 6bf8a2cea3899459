/*
 * Computes active insulin for an advice input and its recommendation. It wraps both platform
 * calculators in a DualBolusCalculator, sets it to the user's current BG and carb units, and
 * returns its GetActiveInsulin result.
 */
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class ActiveCalculator : IActiveCalculator
    {
        private readonly IPlatformBolusCalculator1 _bolucCalculator1;
        private readonly IPlatformBolusCalculator2 _bolusCalculator2;
        private readonly UserSettingsDefaults _defaults;
        private readonly IUserSettings _userSettings;

        public ActiveCalculator(IPlatformBolusCalculator1 bolusCalculator1, IPlatformBolusCalculator2 bolusCalculator2,
            UserSettingsDefaults defaults, IUserSettings userSettings)
        {
            _bolucCalculator1 = bolusCalculator1;
            _bolusCalculator2 = bolusCalculator2;
            _defaults = defaults;
            _userSettings = userSettings;
        }

        public double ActiveFrom(BolusCalculatorAdviceInput currentRecord,
            BolusCalculatorAdviceOutput recommendation)
        {
            // A new dual calculator is built on each call, and the units are set before the
            // calculation, so every result uses the units stored in the user settings at that
            // moment.
            var bolusCalculator = new DualBolusCalculator(new BolusCalculator1(_bolucCalculator1, _defaults),
                new BolusCalculator2(_bolusCalculator2, _defaults));
            bolusCalculator.SetUnits(_userSettings.BgUnit, _userSettings.CarbUnit);

            return bolusCalculator.GetActiveInsulin(currentRecord, recommendation);
        }
    }
}
