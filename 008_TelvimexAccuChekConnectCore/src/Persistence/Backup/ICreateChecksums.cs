/*
 * Checksums a whole string in one call, or starts an incremental IBuildChecksums builder.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public interface ICreateChecksums
    {
        string CheckString(string message);

        string SpecialHash(string checksum);

        IBuildChecksums StartChecksum();
    }
}
