using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Validation
{
    public static class ValidationExtensions
    {
        /// <summary>
        /// Checks a value against rules and returns the error text of each rule it breaks.
        /// </summary>
        public static IEnumerable<string> Validate<T>(this T value, IEnumerable<ValidatorPair<T>> validators)
        {
            return validators.Where(validator => !validator.IsValid(value))
                .Select(validator => validator.ErrorMessage)
                .ToArray();
        }

        /// <summary>
        /// Gathers the errors of every validating field (an <see cref="IPropertyValidator"/>) the
        /// object holds, public or private, in declaration order.
        /// </summary>
        public static IEnumerable<string> ValidateFields(this object target)
        {
            var errors = new List<string>();
            for (var type = target.GetType(); type != null; type = type.GetTypeInfo().BaseType)
            {
                foreach (var field in type.GetTypeInfo().DeclaredFields)
                {
                    if (field.IsStatic || !typeof(IPropertyValidator).GetTypeInfo().IsAssignableFrom(field.FieldType.GetTypeInfo()))
                    {
                        continue;
                    }
                    var validator = field.GetValue(target) as IPropertyValidator;
                    if (validator != null)
                    {
                        errors.AddRange(validator.Validate());
                    }
                }
            }
            return errors;
        }
    }
}
