/*
 * Reports a fixed backup file version: every instance returns the constant "3.0".
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public class BackupFileVersion : IBackupFileVersion
    {
        public const string DefaultFileVersionString = "3.0";

        public string FileVersionString { get { return DefaultFileVersionString; } }
    }
}
