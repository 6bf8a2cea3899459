namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public static class DatabasePragma
    {
        public const string IntegrityCheck = "integrity_check";
        /// <summary>
        /// The value that integrity_check output is compared against to decide success.
        /// </summary>
        public const string IntegrityCheckOk = "ok";
        public const string QuickCheck = "quick_check";
        public const string ReKey = "rekey";
        public const string CipherMigrate = "cipher_migrate";
        public const string CipherLicense = "cipher_license";
        public const string HexKey = "hexKey";
    }
}
