/*
 * Defines two exception types with the same four constructor forms that differ only in type, so a
 * catch block can tell them apart.
 */
using System;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public class BolusCalculatorGeneralException : Exception
    {
        public BolusCalculatorGeneralException()
        {
        }

        public BolusCalculatorGeneralException(string detailMessage, Exception e)
            : base(detailMessage, e)
        {
        }

        public BolusCalculatorGeneralException(string detailMessage)
            : base(detailMessage)
        {
        }

        /// <summary>
        /// Wrapping only an inner exception leaves Message as an empty string, so the details must
        /// be read from InnerException.
        /// </summary>
        public BolusCalculatorGeneralException(Exception e)
            : base(string.Empty, e)
        {
        }
    }

    public class BolusCalculatorCorruptException : Exception
    {
        public BolusCalculatorCorruptException()
        {
        }

        public BolusCalculatorCorruptException(string detailMessage, Exception e)
            : base(detailMessage, e)
        {
        }

        public BolusCalculatorCorruptException(string detailMessage)
            : base(detailMessage)
        {
        }

        /// <summary>
        /// Same empty-message wrapping as the general exception's inner-exception constructor.
        /// </summary>
        public BolusCalculatorCorruptException(Exception e)
            : base(string.Empty, e)
        {
        }
    }
}
