/*
 * Declares one synchronous regression run whose outcome is a bool.
 */
namespace Telvimex.AccuChekConnect.BolusCalculator.Regression
{
    public interface ICalculatorRegressionTester
    {
        bool RunRegressionTest();
    }
}
