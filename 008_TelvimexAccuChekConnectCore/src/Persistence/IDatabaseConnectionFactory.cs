using System;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// Creates connections and owns the database file's lifecycle; disposing it ends the factory.
    /// </summary>
    public interface IDatabaseConnectionFactory : IDisposable
    {
        /// <summary>
        /// Create a new database connection.
        /// </summary>
        /// <returns>The new connection.</returns>
        SQLiteConnection Create();

        /// <summary>
        /// Perform a database integrity check.
        /// </summary>
        /// <returns>Whether the integrity check was successful.</returns>
        bool IntegrityCheck();

        /// <summary>
        /// Destroy the database file.
        /// </summary>
        void DestroyDatabaseFile();
    }
}
