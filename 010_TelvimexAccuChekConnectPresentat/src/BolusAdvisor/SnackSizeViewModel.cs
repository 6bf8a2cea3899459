/*
 * Holds the snack size being edited as a Carb and checks it against the advisor's minimum and
 * maximum before writing it back to BolusSettings in grams. SetBolusSettings seeds the value and
 * must run before ValidateAndSaveToSettings, which uses the stored settings. The display unit
 * comes from the user settings and is used only for the bounds shown in the error message.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using System;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class SnackSizeViewModel : ViewModelBase
    {
        private readonly IDialogBuilder _dialogBuilder;
        private BolusSettings _bolusSettings;
        private Carb _snackSize;

        public Carb SnackSize {
            get { return _snackSize; }
            set { RaiseAndSetIfChanged(ref _snackSize, value); }
        }

        public IUserSettings UserSettings { get; private set; }

        public CarbUnit CarbDisplayUnit { get { return UserSettings.CarbUnit; } }

        public string SnackSizeFieldLabel { get { return AppResources.SnackSizeFieldTitle; } }

        public string SnackSizeDescription { get { return AppResources.SnackSizeDescription; } }

        public SnackSizeViewModel(IDialogBuilder dialogBuilder, IUserSettings userSettings)
        {
            _dialogBuilder = dialogBuilder;
            UserSettings = userSettings;
        }

        public void SetBolusSettings(BolusSettings bolusSettings)
        {
            _bolusSettings = bolusSettings;
            // A missing snack size shows as 0 grams rather than null.
            SnackSize = _bolusSettings.SnackSize.HasValue ? new Carb((decimal)_bolusSettings.SnackSize.Value, CarbUnit.Grams) : new Carb(Convert.ToDecimal(0f), CarbUnit.Grams);
        }

        public bool ValidateAndSaveToSettings()
        {
            if (!IsSnackSizeWithinRange()) {
                // The bounds in the error are converted to the user's carb unit, while the check
                // itself compares grams.
                _dialogBuilder.ShowErrors(new[] { String.Format(ErrorResources.ErrorSnackSizeNotInRange, 
                    CarbConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.MinSnackSize, CarbDisplayUnit), 
                    CarbConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.MaxSnackSize, CarbDisplayUnit) ) });

                return false;
            }

            // Written only after the range check passes; on failure, the settings keep their
            // previous snack size.
            _bolusSettings.SnackSize = (double)SnackSize.ValueInGram();

            return true;
        }

        private bool IsSnackSizeWithinRange()
        {
            // A null SnackSize fails the check. Both bounds are inclusive, so a size exactly at
            // the minimum or maximum passes.
            return SnackSize != null 
                && SnackSize.ValueInGram() >= BolusAdvisorBoundaryValues.MinSnackSize.ValueInGram() 
                && SnackSize.ValueInGram() <= BolusAdvisorBoundaryValues.MaxSnackSize.ValueInGram();
        }
    }
}
