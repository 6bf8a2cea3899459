/*
 * Event data carrying one BolusCalculatorError. It is set once in the constructor and exposed
 * through a read-only property.
 */
using System;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public class ErrorMessageEventArgs : EventArgs
    {
        private readonly BolusCalculatorError _errorMessages;

        public BolusCalculatorError ErrorMessages
        {
            get { return _errorMessages; }
        }

        public ErrorMessageEventArgs(BolusCalculatorError errorMessage)
        {
            _errorMessages = errorMessage;
        }
    }
}
