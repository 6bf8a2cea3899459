/*
 * Static helpers for SHA-1 hashing of UTF-8 text, lowercase hex encoding, PBKDF2 key derivation
 * and random hex strings. The hash and random-string paths both end in HexStringFromBytes, so
 * their outputs share one format.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Telvimex.PclSupport
{
    public static class CryptoUtil
    {
        public const int DefaultKeySize = 16; // 128-bit key size
        public const int DefaultSaltSize = 8; // 64-bit salt
        public const int DefaultHashRounds = 10132;
        public const string Salt = "<salt>";
        public const string SpecialSalt = "<special-salt>";

        private const int RandomStringByteLength = 128;

        /// <summary>
        /// Returns 40 hex characters; a null argument fails in Encoding.UTF8.GetBytes.
        /// </summary>
        public static string SHA1HashStringForUTF8String(string s)
        {
            using (var sha1 = new SHA1Managed())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(s);
                byte[] hashBytes = sha1.ComputeHash(bytes);
                return HexStringFromBytes(hashBytes);
            }
        }

        public static string HexStringFromBytes(byte[] bytes)
        {
            // Two lowercase digits per byte, so {0x0A, 0xFF} gives "0aff" and an empty array gives
            // an empty string.
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }
        
        public static byte[] GenerateKey(string password, int saltSize, int hashRounds, int keySize)
        {
            // Rfc2898DeriveBytes makes its own random salt of saltSize bytes (at least 8, else it
            // throws), so the same password yields a different key on each call.
            using (var db = new Rfc2898DeriveBytes(password, saltSize, hashRounds))
                return db.GetBytes(keySize);
        }

        public static string GenerateRandomString(int size = RandomStringByteLength)
        {
            // With the default of 128 bytes the result is 256 hex characters.
            var bytes = GenerateRandomBytes(size);
            return HexStringFromBytes(bytes);
        }

        private static byte[] GenerateRandomBytes(int size)
        {
            using (var rng = new RNGCryptoServiceProvider())
            {
                var data = new byte[size];
                rng.GetBytes(data);
                return data;
            }
        }
    }
}
