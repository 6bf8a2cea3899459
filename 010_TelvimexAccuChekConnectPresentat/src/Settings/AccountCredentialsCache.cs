/*
 * Holds the account details a user has entered but that have not been used yet. The cache is only
 * ready when both a username and a password are present. Update replaces the whole
 * PendingAccountData object, so partial edits need a new instance. HasData is recomputed on every
 * read, so it always reflects the latest Update.
 */
using System;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class AccountCredentialsCache
    {
        public PendingAccountData AccountData
        {
            get; private set;
        }

        /// <summary>
        /// Email is not checked, and whitespace-only strings count as missing. After Update(null)
        /// or Update(PendingAccountData.Blank) this is false.
        /// </summary>
        public bool HasData
        {
            get
            {
                return AccountData != null &&
                    !String.IsNullOrWhiteSpace(AccountData.Username) &&
                    !String.IsNullOrWhiteSpace(AccountData.Password);
            }
        }

        public void Update(PendingAccountData data)
        {
            AccountData = data;
        }
    }

    public class PendingAccountData
    {
        /// <summary>
        /// All three fields are null, so a cache holding Blank reports HasData as false.
        /// </summary>
        public static readonly PendingAccountData Blank = new PendingAccountData(null, null, null);

        public PendingAccountData(String username, String password, String email)
        {
            Username = username;
            Password = password;
            Email = email;
        }

        public String Username { get; private set; }

        public String Password { get; private set; }

        public String Email { get; private set; }
    }
}
