using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Validation
{
    /// <summary>
    /// A value together with the rules it must meet. Value is a field so that owners can pass it
    /// by reference to RaiseAndSetIfChanged.
    /// </summary>
    public class Validatable<T> : IPropertyValidator
    {
        public T Value;

        private readonly ValidatorPair<T>[] _validators;

        public Validatable(T value, params ValidatorPair<T>[] validators)
        {
            Value = value;
            _validators = validators ?? new ValidatorPair<T>[0];
        }

        /// <summary>
        /// The error text of every rule the current value breaks, in the order the rules were
        /// given.
        /// </summary>
        public IEnumerable<string> Validate()
        {
            return Value.Validate(_validators);
        }
    }
}
