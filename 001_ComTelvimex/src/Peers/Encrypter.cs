using System;
using System.Security.Cryptography;
using System.Text;
using Android.Content;

namespace Com.Telvimex.Peers
{
    /// <summary>
    /// Java side of com.telvimex.bluenileupgraderandroidcomponent.Encrypter: decrypts the values the
    /// previous app stored encrypted. Its key is derived from the base seed that app kept in its
    /// preferences ("encrypter_base_seed" in "Amazon_Settings"): the SHA-256 of the seed's UTF-8
    /// bytes is an AES-256 key. A stored value is the Base64 of a 16-byte IV followed by the
    /// AES-CBC (PKCS#7) ciphertext of the value's UTF-8 text.
    /// </summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/Encrypter")]
    public sealed class Encrypter
    {
        public const string PreferencesName = "Amazon_Settings";
        public const string BaseSeedKey = "encrypter_base_seed";

        private const int IvLength = 16;

        private readonly byte[] _key;

        private Encrypter(byte[] key)
        {
            _key = key;
        }

        public static Encrypter GenerateEncrypter(Context context)
        {
            var seed = context.GetSharedPreferences(PreferencesName, FileCreationMode.MultiProcess).GetString(BaseSeedKey, null);
            return new Encrypter(string.IsNullOrEmpty(seed) ? null : SHA256.HashData(Encoding.UTF8.GetBytes(seed)));
        }

        /// <summary>
        /// The text of a stored value; null for no value and for one that does not decrypt with
        /// this key. Without a seed nothing stored can be read, and a stored value throws.
        /// </summary>
        public string Decrypt(string stored)
        {
            if (stored == null)
            {
                return null;
            }

            if (_key == null)
            {
                throw new Java.Lang.IllegalStateException("No encrypter seed: the previous app's encrypted data cannot be read.");
            }

            byte[] data;
            try
            {
                data = Convert.FromBase64String(stored);
            }
            catch (FormatException)
            {
                return null;
            }

            if (data.Length <= IvLength)
            {
                return null;
            }

            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                try
                {
                    var plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, IvLength, data.Length - IvLength), new ReadOnlySpan<byte>(data, 0, IvLength));
                    return Encoding.UTF8.GetString(plain);
                }
                catch (CryptographicException)
                {
                    return null;
                }
            }
        }
    }
}
