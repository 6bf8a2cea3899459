using System.IO;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    /// <summary>
    /// A database kept in one SQLite file at a path the platform chooses. The key is handed to
    /// SQLite as its cipher key; a SQLite build without a cipher ignores it.
    /// </summary>
    public class DatabaseConfig : IDatabaseConfig
    {
        public DatabaseConfig(string databasePath, byte[] encryptionKey)
        {
            DatabasePath = databasePath;
            EncryptionKey = encryptionKey;
        }

        public string DatabasePath { get; }

        public byte[] EncryptionKey { get; }

        public void DestroyDatabaseFile()
        {
            if (File.Exists(DatabasePath))
            {
                File.Delete(DatabasePath);
            }
        }

        /// <summary>
        /// A file that SQLite cannot open as a database fails the check as well.
        /// </summary>
        public bool IntegrityCheck()
        {
            try
            {
                using (var connection = CreateConnection(true))
                {
                    return connection.ExecuteScalar<string>("PRAGMA " + DatabasePragma.IntegrityCheck) == DatabasePragma.IntegrityCheckOk;
                }
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        public SQLiteConnection CreateConnection(bool storeDateTimeAsTicks)
        {
            return new SQLiteConnection(new SQLiteConnectionString(DatabasePath, storeDateTimeAsTicks, EncryptionKey));
        }
    }
}
