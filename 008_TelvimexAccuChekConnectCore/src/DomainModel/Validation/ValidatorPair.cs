using System;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Validation
{
    /// <summary>
    /// One rule for a value: a check and the error text shown when the check fails. The text is
    /// built only when needed, so it follows the units and language in use at that moment.
    /// </summary>
    public class ValidatorPair<T>
    {
        private readonly Func<T, bool> _isValid;
        private readonly Func<string> _errorMessage;

        public ValidatorPair(Func<T, bool> isValid, Func<string> errorMessage)
        {
            _isValid = isValid;
            _errorMessage = errorMessage;
        }

        public bool IsValid(T value)
        {
            return _isValid(value);
        }

        public string ErrorMessage
        {
            get { return _errorMessage(); }
        }
    }
}
