using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// Where the database file lives and how connections to it are opened, encrypted or not.
    /// </summary>
    public interface IDatabaseConfig
    {
        /// <summary>
        /// Path of the database file that DestroyDatabaseFile removes.
        /// </summary>
        string DatabasePath { get; }

        /// <summary>
        /// Destroy the database file at <see cref="DatabasePath"/>.
        /// </summary>
        void DestroyDatabaseFile();

        /// <summary>
        /// Encryption key for SQLCipher.
        /// If null, database will not be encrypted.
        /// </summary>
        byte[] EncryptionKey { get; }

        /// <summary>
        /// Perform the SQLite integrity_check pragma.
        /// </summary>
        /// <returns>True iff the check reported sucess.</returns>
        bool IntegrityCheck();

        /// <summary>
        /// Create a new database connection.
        /// </summary>
        /// <param name="storeDateTimeAsTicks">Whether DateTime values should be serialized with the default string format or as integer ticks.</param>
        /// <returns>The new connection.</returns>
        SQLiteConnection CreateConnection(bool storeDateTimeAsTicks);
    }
}
