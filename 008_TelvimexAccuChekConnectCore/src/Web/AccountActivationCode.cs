/*
 * Wraps an activation code string. None builds a new empty instance on each access, and HasValue
 * is false for null, empty or whitespace codes.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public class AccountActivationCode
    {
        public static AccountActivationCode None
        {
            get { return new AccountActivationCode(string.Empty); }
        }

        public string Value { get; private set; }

        public bool HasValue
        {
            get { return !string.IsNullOrWhiteSpace(Value); }
        }

        public AccountActivationCode(string code)
        {
            Value = code;
        }
    }
}
