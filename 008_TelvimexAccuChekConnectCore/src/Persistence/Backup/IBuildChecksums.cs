/*
 * Builds a checksum in steps: feed fragments through Update, read the result with GetChecksum,
 * then dispose the builder.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    using System;

    public interface IBuildChecksums : IDisposable
    {
        void Update(string messageFragment);

        string GetChecksum();
    }
}
