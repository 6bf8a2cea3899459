/*
 * Parses backup data from a stream factory, and checks a text reader's content against the
 * checksum held in that data.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    using System;
    using System.IO;

    public interface IParseBackupFiles
    {
        BackupData ReadStream(Func<StreamReader> inputStreamGenerator);

        bool VerifyChecksum(TextReader reader, BackupData data);
    }
}
