/*
 * Declares one asynchronous test run whose outcome is a bool.
 */
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.BolusCalculator.Integrity
{
    public interface IBolusCalculatorCrcTester
    {
        Task<bool> ExecuteTestAsync();
    }
}
