/*
 * Runs the two regression cases in a fixed order and reports success only if both pass. The &&
 * short-circuits, so case two never runs when case one fails. An exception from either case is
 * logged and turned into false rather than escaping.
 */
using System;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.BolusCalculator.Regression
{
    public sealed class CalculatorRegressionTester : ICalculatorRegressionTester
    {
        private readonly CalculatorRegressionTestOne _calculatorRegressionTestOne;
        private readonly CalculatorRegressionTestTwo _calculatorRegressionTestTwo;

        public CalculatorRegressionTester(
            CalculatorRegressionTestOne calculatorRegressionTestOne,
            CalculatorRegressionTestTwo calculatorRegressionTestTwo)
        {
            _calculatorRegressionTestOne = calculatorRegressionTestOne;
            _calculatorRegressionTestTwo = calculatorRegressionTestTwo;
        }

        /// <summary>
        /// Execute the Regression test
        /// </summary>
        /// <returns>True if the entire test succeeds</returns>
        public bool RunRegressionTest()
        {
            return ExecuteTest(_calculatorRegressionTestOne) && ExecuteTest(_calculatorRegressionTestTwo);
        }

        private static readonly Type Tag = typeof(CalculatorRegressionTester);

        private bool ExecuteTest(CalculatorRegressionTest test)
        {
            var executed = false;
            try
            {
                executed = test.Execute();
                // Logged whenever Execute returns, whether it returned true or false.
                Logger.Log(Tag, "Test completed");
            }
            catch (Exception e)
            {
                Logger.Log(Tag, "Test failed", e);
                executed = false;
            }

            return executed;
        }
    }
}
