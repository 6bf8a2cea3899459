namespace Telvimex.AccuChekConnect.Core.Upgrade
{
    /// <summary>
    /// Stores information about the state of an upgrade step.
    /// </summary>
    public struct UpgradeProgress
    {
        /// <summary>
        /// Determines the state of the step.
        /// </summary>
        public readonly UpgradeState UpgradeState;

        /// <summary>
        /// If the state is <see cref="Upgrade.UpgradeState.Working"/> determines how much of the work is done.
        /// </summary>
        public readonly double UpgradePercentage;

        /// <summary>
        /// The percentage is kept exactly as given and is never clamped, so callers should pass
        /// values from 0.0 to 1.0.
        /// </summary>
        public UpgradeProgress(UpgradeState upgradeState, double upgradePercentage)
        {
            UpgradePercentage = upgradePercentage;
            UpgradeState = upgradeState;
        }

        /// <summary>
        /// Creates a finished progress.
        /// </summary>
        public static UpgradeProgress CompletedProgress()
        {
            // A finished step always reports 1.0, which keeps a progress bar full whatever it
            // showed before.
            return new UpgradeProgress(UpgradeState.Finished, 1.0);
        }

        /// <summary>
        /// Creates a working progress.
        /// </summary>
        public static UpgradeProgress PartialProgress(double progress)
        {
            return new UpgradeProgress(UpgradeState.Working, progress);
        }

        /// <summary>
        /// Creates a failed progress.
        /// </summary>
        public static UpgradeProgress FailedProgress()
        {
            // A failed step reports 0.0, so its percentage carries no meaning beyond the failed
            // state.
            return new UpgradeProgress(UpgradeState.Failed, 0.0);
        }
    }
}
