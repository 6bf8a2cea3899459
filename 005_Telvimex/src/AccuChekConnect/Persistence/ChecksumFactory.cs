/*
 * Builds salted SHA-1 hex checksums, either in one call over a whole message or step by step.
 * StartChecksum hands out a ChecksumBuilder already fed the same salt; callers pass fragments to
 * Update in order, read GetChecksum once, then Dispose.
 */
using Telvimex.AccuChekConnect.Core.Persistence.Backup;
using Telvimex.PclSupport;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Telvimex.AccuChekConnect.Persistence
{
    public class ChecksumFactory : ICreateChecksums
    {
        public string CheckString(string message)
        {
            return CryptoUtil.SHA1HashStringForUTF8String("CHECKSUM_SALT_PLACEHOLDER" + message);
        }

        /// <summary>
        /// The fixed suffix goes after the checksum, unlike the salt, which goes before the
        /// message.
        /// </summary>
        public string SpecialHash(string checksum)
        {
            return CryptoUtil.SHA1HashStringForUTF8String(checksum + ";bluenile");
        }

        public IBuildChecksums StartChecksum()
        {
            return new ChecksumBuilder("CHECKSUM_SALT_PLACEHOLDER");
        }
    }

    public class ChecksumBuilder : IBuildChecksums, IDisposable
    {
        private readonly SHA1Managed _sha;

        public ChecksumBuilder(string salt)
        {
            _sha = new SHA1Managed();
            // Feeding the salt first means every checksum covers the salt followed by the
            // fragments in call order.
            Update(salt);
        }

        public void Update(string messageFragment)
        {
            var bytes = Encoding.UTF8.GetBytes(messageFragment);
            _sha.TransformBlock(bytes, 0, bytes.Length, bytes, 0);
        }

        public string GetChecksum()
        {
            // The empty final block finishes the hash, and Hash can be read only after that, so
            // this is called once per builder.
            _sha.TransformFinalBlock(new byte[0], 0, 0);
            return CryptoUtil.HexStringFromBytes(_sha.Hash);
        }

        public void Dispose()
        {
            _sha.Dispose();
        }
    }
}
