/*
 * Holds the user name, password and association name typed in by the user. The values are
 * validated once, on construction, so each field gets its own error id, and HasError reports
 * whether any field failed.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public sealed class UserEnteredAssociation
    {
        public string UserName { get; private set; }

        public ResponseId? UserNameError { get; private set; }

        public string Password { get; private set; }

        public ResponseId? PasswordError { get; private set; }

        public string AssociationName { get; private set; }

        public ResponseId? AssociationNameError { get; private set; }

        public bool HasError
        {
            get
            {
                return UserNameError.HasValue || PasswordError.HasValue || AssociationNameError.HasValue;
            }
        }

        public UserEnteredAssociation(string userName, string password, string associationName)
        {
            UserName = userName;
            Password = password;
            AssociationName = associationName;
            // Properties have private setters and Validate runs only here, so the error ids always
            // match the stored values.
            Validate();
        }

        private void Validate()
        {
            // Null, empty or whitespace-only input, e.g. "  ", sets the field's error; otherwise
            // the error is null.
            UserNameError = string.IsNullOrWhiteSpace(UserName) ? (ResponseId?)ResponseId.UsernameCannotBeEmpty : null;
            PasswordError = string.IsNullOrWhiteSpace(Password) ? (ResponseId?)ResponseId.PasswordCannotBeEmpty : null; ;
            AssociationNameError = string.IsNullOrWhiteSpace(AssociationName) ? (ResponseId?)ResponseId.AssociationNameCannotBeEmpty : null;
        }
    }
}
