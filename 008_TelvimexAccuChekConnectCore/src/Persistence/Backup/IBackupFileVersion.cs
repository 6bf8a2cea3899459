/*
 * Exposes the version string of a backup file format.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public interface IBackupFileVersion
    {
        string FileVersionString { get; }
    }
}
