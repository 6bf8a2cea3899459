using System.IO;
using System.Security.Cryptography;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Gatt.Core;
using Telvimex.BLELib.Profile.Core;

namespace Telvimex.BLELib.Shared
{
    /// <summary>
    /// Sets up the meter library for the app: the profile's configuration joined to the Android
    /// GATT implementation (device manager, time server, persistent store) and the app's signer,
    /// which answers the meter's challenge.
    /// </summary>
    public static class BLELibrary
    {
        private static readonly object Gate = new object();

        /// <summary>
        /// Installs the configuration once; later calls keep the one installed.
        /// </summary>
        public static void InitLibrary()
        {
            lock (Gate)
            {
                if (ConfigurationManager.Instance == null)
                {
                    AppConfiguration.Install();
                }
            }
        }

        private sealed class AppConfiguration : ConfigurationManager
        {
            private AppConfiguration()
            {
                GattDeviceManager = DeviceManager.Instance;
                TimeServer = new TimeServer();
                PersistStore = Telvimex.BLELib.Gatt.PersistStore.Instance;
                RSASignProvider = AppSigner.Load();
            }

            public static void Install()
            {
                Instance = new AppConfiguration();
            }
        }
    }

    /// <summary>
    /// Signs the meter's challenges with the app's RSA key (SHA-256, PKCS#1). The key is made on
    /// first use and kept in the app's private files, as <see cref="KeyFileName"/>, in PKCS#1 form.
    /// </summary>
    public sealed class AppSigner : IRSASigner
    {
        public const string KeyFileName = "meter_signing_key.der";

        private readonly RSA _key;

        private AppSigner(RSA key)
        {
            _key = key;
        }

        public static AppSigner Load()
        {
            var path = Path.Combine(global::Android.App.Application.Context.FilesDir.AbsolutePath, KeyFileName);
            RSA key;
            if (File.Exists(path))
            {
                key = RSA.Create();
                key.ImportRSAPrivateKey(File.ReadAllBytes(path), out _);
            }
            else
            {
                key = RSA.Create(1024);
                File.WriteAllBytes(path, key.ExportRSAPrivateKey());
            }
            return new AppSigner(key);
        }

        public byte[] SignData(byte[] data)
        {
            return _key.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }
    }
}
