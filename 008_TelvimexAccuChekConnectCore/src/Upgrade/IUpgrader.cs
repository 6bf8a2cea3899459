/*
 * A single upgrade step; Order sequences the steps, and UpgraderOrder keeps 0 reserved.
 */
namespace Telvimex.AccuChekConnect.Core.Upgrade
{
    using System;

    public interface IUpgrader
    {
        int Order { get; }

        bool NeedsUpgrade { get; }

        void TryUpgrade(IProgress<UpgradeProgress> progress);
    }
}
