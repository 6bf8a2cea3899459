/*
 * Username and password pair, set once through the constructor and read-only from outside; it is
 * passed to WithAuthorization when creating an association.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    public sealed class UserCredentials
    {
        public string Username { get; private set; }

        public string Password { get; private set; }

        public UserCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }
    }
}
