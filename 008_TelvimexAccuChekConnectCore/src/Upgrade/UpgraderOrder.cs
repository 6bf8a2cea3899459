namespace Telvimex.AccuChekConnect.Core.Upgrade
{
    public static class UpgraderOrder
    {
        // Note:  Reserve 0 for explicit uninitialized
        public const int Congo = 1;
        /// <summary>
        /// Runs after Congo, since lower Order values go first.
        /// </summary>
        public const int Euphrates = 2;
    }
}
