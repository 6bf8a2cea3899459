using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Core.Upgrade
{
    /// <summary>
    /// An upgrader dedicated to the Euphrates release.
    /// </summary>
    public class EuphratesUpgrader : IUpgrader
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IUserSettings _userSettings;

        /// <summary>
        /// Constructs a new upgrader that allows setting up the blood glucose target range values
        /// of the application, specifically for the Euphrates release.
        /// </summary>
        /// <param name="userSettings">The repository for the user settings available to display them.</param>
        /// <param name="dialogBuilder">The service to display information to the user.</param>
        public EuphratesUpgrader(IUserSettings userSettings, IDialogBuilder dialogBuilder)
        {
            _userSettings = userSettings;
            _dialogBuilder = dialogBuilder;
        }

        #region Implementation of IUpgrader

        /// <summary>
        /// The order of the upgrader.
        /// </summary>
        public int Order{ get { return 2; } }

        /// <summary>
        /// Checks if any of the blood glucose target range values is outside the allowed limits (filter criteria).
        /// The limits of the values may differ according to the selected unit (mg/dl or mmol/L)
        /// </summary>
        public bool NeedsUpgrade
        {
            // Any one of the two settings lying outside its valid range is enough to require the
            // upgrade.
            get { return !IsBloodGlucoseTargetRangeValuesAllowed(); }
        }

        /// <summary>
        /// Checks if any of the blood glucose target range values is outside the allowed limits (filter criteria).
        /// If there are values outside the limits will update them accordingly,
        /// </summary>
        public void TryUpgrade(IProgress<UpgradeProgress> progress)
        {
            // When nothing is out of range the upgrade finishes at once, without showing a dialog
            // to the user.
            if (!NeedsUpgrade)
            {
                progress.Report(UpgradeProgress.CompletedProgress());
                return;
            }
            // Both values are clamped even if only one of them was out of range, because clamping
            // a value already in range leaves it as it is.
            UpdateTargetRangeValuesIfNecessary();
            // The work is reported as fully done with a Working state, since the Finished state is
            // reported only after the user dismisses the dialog.
            progress.Report(UpgradeProgress.PartialProgress(1.0));
            ShowTargetRangeUpdatedDialog(progress);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// It checks if the target range values are valid according to the limits imposed by the current unit 
        /// selection and constrains the value to the limits if they are out of bounds.
        /// </summary>
        private void UpdateTargetRangeValuesIfNecessary()
        {
            _userSettings.BgTargetLow = BloodGlucoseRanges.SingleTargetLowValidRange.ConstrainValueToRange(_userSettings.BgTargetLow);
            _userSettings.BgTargetHigh = BloodGlucoseRanges.SingleTargetHighValidRange.ConstrainValueToRange(_userSettings.BgTargetHigh);
        }

        /// <summary>
        /// Displays a message that the target range values were updated; once the user confirms with "OK"
        /// the upgrade is reported as completed.
        /// </summary>
        private void ShowTargetRangeUpdatedDialog(IProgress<UpgradeProgress> progress)
        {
            // The upgrade stays in the Working state until the OK callback runs, so the following
            // upgrader waits on the user's confirmation.
            _dialogBuilder.ShowAlert(
                AppResources.UpdateTargetRangeDialogTitle,
                AppResources.UpdateTargetRangeDialogMessage,
                AppResources.OkButton,
                () =>
                {
                    progress.Report(UpgradeProgress.CompletedProgress());
                });
        }

        /// <summary>
        /// It verifies if the target range values are within the allowed limits (filter).
        /// </summary>
        /// <returns>True if they are both within the allowed limits; false if they are not.</returns>
        private bool IsBloodGlucoseTargetRangeValuesAllowed()
        {
            // The low and high values are checked each against its own range, and how they compare
            // with each other is never checked here.
            return BloodGlucoseRanges.SingleTargetLowValidRange.ContainsValue(_userSettings.BgTargetLow) 
                && BloodGlucoseRanges.SingleTargetHighValidRange.ContainsValue(_userSettings.BgTargetHigh);
        }

        #endregion
    }
}
