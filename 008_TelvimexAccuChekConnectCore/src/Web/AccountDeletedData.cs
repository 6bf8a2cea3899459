namespace Telvimex.AccuChekConnect.Core.Web
{
    /// <summary>
    /// The Account Deleted Data
    /// </summary>
    public class AccountDeletedData
    {
        /// <summary>
        /// True if account is deleted false otherwise
        /// </summary>
        public bool AccountDeleted { get; set; }
    }
}
