/*
 * Holds a meal rise value for editing. The value is loaded from a BolusSettings object and written
 * back to it in mg/dL, and it is validated before saving. SetBolusSettings must run first, because
 * it fills MealRise and supplies the object that PerformSave writes to.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class MealRiseViewModel : ViewModelBase
	{
		readonly IDialogBuilder _dialogBuilder;
		BolusSettings _bolusSettings;
		Bg _mealRise;

		public Bg MealRise
		{
			get { return _mealRise; }
			set
			{
				RaiseAndSetIfChanged (ref _mealRise, value);
			}
		}

		public IUserSettings UserSettings{ get; private set; }

		public BloodGlucoseUnit BgDisplayUnit
		{
			get{ return UserSettings.BgUnit; }
		}

		public string MealRiseTitle
		{
			get{ return AppResources.MealRiseTitle;}
		}

		public string MealRiseFieldLabelText
		{
			get{ return AppResources.MealRiseFieldTitle;}
		}

		public string MealRiseDescription
		{
			get{ return AppResources.BgTargetRangeMealRiseDescription;}
		}

		public string MealRiseImageDescription
		{
			get{ return AppResources.BgTargetRangeMealRiseContentDescription;}
		}

		public MealRiseViewModel (IDialogBuilder dialogBuilder, IUserSettings userSettings)
		{
			_dialogBuilder = dialogBuilder;
			UserSettings = userSettings;
		}

		/// <summary>
		/// Returns true only when the value was saved at once. If the value is null or out of
		/// range, it shows the bounds in the user's display unit and saves nothing. If it is below
		/// WarningLimit, it returns false at once; saving and saveCallback happen only when the
		/// alert's OK button is pressed. On the direct-save path saveCallback is not called.
		/// </summary>
		public bool ValidateAndSaveToSettings(Action saveCallback)
		{
			if(!IsMealRiseWithinRange())
			{
				_dialogBuilder.ShowErrors (new []{string.Format(ErrorResources.ErrorMealriseBgNotInRange,
					BgToStringConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.MealRise.Min, BgDisplayUnit),
					BgToStringConverter.ConvertToDisplay(BolusAdvisorBoundaryValues.MealRise.Max, BgDisplayUnit))});	                                     
				return false;
			}

			// The range check has already passed, so this fails only when the value is below
			// WarningLimit.
			if (!IsMealRiseWithinWarningLimit ()) 
			{
				_dialogBuilder.ShowAlert (string.Empty, AppResources.MealRiseWarning, AppResources.OkButton, () => {
					PerformSave ();
					saveCallback ();
				});
				return false;
			}

			PerformSave ();
			return true;
		}

		public void SetBolusSettings(BolusSettings bolusSettings)
		{
			_bolusSettings = bolusSettings;

			// The stored double is read as mg/dL.
			MealRise = new Bg ((decimal)_bolusSettings.MealRise.Value, BloodGlucoseUnit.Mgdl);
		}

		void PerformSave()
		{
			_bolusSettings.MealRise = (double) MealRise.ValueInMgdl ();
		}

		/// <summary>
		/// Null counts as out of range, so IsMealRiseWithinWarningLimit never sees a null value.
		/// </summary>
		bool IsMealRiseWithinRange ()
		{
			return MealRise != null 
				&& MealRise.ValueInMgdl () >= BolusAdvisorBoundaryValues.MealRise.Min.ValueInMgdl () 
				&& MealRise.ValueInMgdl () <= BolusAdvisorBoundaryValues.MealRise.Max.ValueInMgdl ();
		}

		bool IsMealRiseWithinWarningLimit ()
		{
			return MealRise.ValueInMgdl () >= BolusAdvisorBoundaryValues.MealRise.WarningLimit.ValueInMgdl () 
				&& MealRise.ValueInMgdl () <= BolusAdvisorBoundaryValues.MealRise.Max.ValueInMgdl ();
		}
    }
}
