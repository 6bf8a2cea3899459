/*
 * Checks CryptoUtil's hashing helpers: SHA-1 over a string's UTF-8 bytes as lowercase hex, the hex
 * of a digest fed in two steps, the random hex string's length and alphabet, and key generation's
 * length and difference from call to call.
 */
using System.Text;
using Telvimex.PclSupport;
using Xunit;

namespace Telvimex.Tests.PclSupport
{
    public class HashingTests
    {
        [Fact]
        public void Sha1OfUtf8StringMatchesKnownDigests()
        {
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", CryptoUtil.SHA1HashStringForUTF8String("abc"));
            Assert.Equal("da39a3ee5e6b4b0d3255bfef95601890afd80709", CryptoUtil.SHA1HashStringForUTF8String(""));
            // "é" is hashed as its two UTF-8 bytes
            Assert.Equal(CryptoUtil.HexStringFromBytes(System.Security.Cryptography.SHA1.HashData(new byte[] { 0xC3, 0xA9 })), CryptoUtil.SHA1HashStringForUTF8String("é"));
        }

        [Fact]
        public void IncrementalSha1OverBlocksGivesTheWholeDigest()
        {
            var data = Encoding.ASCII.GetBytes("abcdbcdecdefdefgefghfghighijhijkijkljklmklmnlmnomnopnopq");
            using (var sha1 = SHA1.Create())
            {
                // The 56-byte message goes in as a first block of 20 bytes and then a final block
                // of the remaining 36; the null output buffer means no copy of the input is
                // wanted, and Hash can only be read after TransformFinalBlock.
                sha1.TransformBlock(data, 0, 20, null, 0);
                sha1.TransformFinalBlock(data, 20, data.Length - 20);
                Assert.Equal("84983e441c3bd26ebaae4aa1f95129e5e54670f1", CryptoUtil.HexStringFromBytes(sha1.Hash));
            }
        }

        [Fact]
        public void RandomStringIsTwoHexCharactersPerByteAndDiffers()
        {
            var first = CryptoUtil.GenerateRandomString();
            // 256 characters at two per byte means 128 random bytes.
            Assert.Equal(256, first.Length);
            Assert.Matches("^[0-9a-f]+$", first);
            Assert.NotEqual(first, CryptoUtil.GenerateRandomString());
        }

        [Fact]
        public void GeneratedKeyHasTheRequestedSizeAndFreshSalt()
        {
            var key = CryptoUtil.GenerateKey("secret", CryptoUtil.DefaultSaltSize, 100, CryptoUtil.DefaultKeySize);
            Assert.Equal(CryptoUtil.DefaultKeySize, key.Length);
            // The same arguments give a different key, so a new random salt must go into each
            // call.
            Assert.NotEqual(key, CryptoUtil.GenerateKey("secret", CryptoUtil.DefaultSaltSize, 100, CryptoUtil.DefaultKeySize));
        }
    }
}
