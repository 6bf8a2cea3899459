/*
 * Implemented by BolusCalculatorIntegrityTester, where true means both calculators passed every
 * test.
 */
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.BolusCalculator.Integrity
{
    public interface IBolusCalculatorIntegrityTester
    {
        Task<bool> ExecuteTestAsync();
    }
}
