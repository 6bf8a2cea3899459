/*
 * Carries the outcome of a validation: a pass flag and, for a failure, a message for the user.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    public class ValidationResult
    {
        public static ValidationResult Invalid(string message)
        {
            return new ValidationResult
            {
                Message = message,
                IsValid = false
            };
        }

        /// <summary>
        /// Creates a new instance on each access, with Message left null.
        /// </summary>
        public static ValidationResult Valid
        {
            get
            {
                return new ValidationResult
                {
                    IsValid = true
                };
            }
        }

        public string Message { get; set; }

        public bool IsValid { get; set; }
    }
}
