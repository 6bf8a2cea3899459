/*
 * Backs the meal part of an entry editor with picker lists for meal size and meal info, the unit
 * label for the chosen info, and edit flags. SetLogBookEntry must run first, since Meal reads and
 * writes straight through to the stored log book entry and MealInfoUnits reads both. The
 * data-entry mode and the entry's recommendation state decide CanEdit, while CanEditMealType is
 * set from outside.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Core.DomainModel;
    using Core.Presentation.Converters;
    using Localization.App;

    public class MealViewModel : ViewModelBase
    {
        private Core.DomainModel.LogBookEntry _logBookEntry;
        private bool _canEdit;

        /// <summary>
        /// Built anew on each read, so the middle option follows the current meal: a fixed meal
        /// offers meal type, while any other meal or a null meal offers carbs.
        /// </summary>
        public List<PickerItem<MealInfo>> MealInfoValues
        {
            get
            {
                return new List<PickerItem<MealInfo>>
                {
                    new PickerItem<MealInfo>(MealInfo.MealSize, AppResources.MealInfoMealSize),
                    Meal != null && Meal.IsFixedMeal
                        ? new PickerItem<MealInfo>(MealInfo.FixedMeal, AppResources.MealInfoMealType)
                        : new PickerItem<MealInfo>(MealInfo.Carbs, AppResources.MealInfoCarbs),
                    new PickerItem<MealInfo>(MealInfo.Calories, AppResources.MealInfoCalories)
                };
            }
        }

        /// <summary>
        /// Only carbs and calories carry a unit, taken from the entry's own unit settings through
        /// the converters; meal size and fixed meal show an empty string.
        /// </summary>
        public string MealInfoUnits
        {
            get
            {
                switch (Meal.Info)
                {
                    case MealInfo.Carbs:
                        return CarbDisplayUnitToStringConverter.Convert(LogBookEntry.GetCarbUnit());
                    case MealInfo.Calories:
                        return CalorieUnitToStringConverter.Convert(LogBookEntry.GetCalorieUnit());
                    default:
                        return String.Empty;
                }
            }
        }

        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
            private set { this.RaiseAndSetIfChanged(ref _logBookEntry, value); }
        }

        public bool CanEdit
        {
            get { return _canEdit; }
            private set { this.RaiseAndSetIfChanged(ref _canEdit, value); }
        }

        /// <summary>
        /// There is no backing field: get and set go to the entry's Meal, and the setter raises the
        /// change itself.
        /// </summary>
        public Meal Meal
        {
            get { return _logBookEntry.Meal; }
            set
            {
                _logBookEntry.Meal = value;
                RaisePropertyChanged(() => Meal);
            }
        }

        public readonly List<PickerItem<MealSize>> MealSizeValues = new List<PickerItem<MealSize>>
        {
            new PickerItem<MealSize>(MealSize.NotSpecified, AppResources.MealSizeNotSpecified),
            new PickerItem<MealSize>(MealSize.None, AppResources.MealSizeNone),
            new PickerItem<MealSize>(MealSize.Small, AppResources.MealSizeSmall),
            new PickerItem<MealSize>(MealSize.Medium, AppResources.MealSizeMedium),
            new PickerItem<MealSize>(MealSize.Large, AppResources.MealSizeLarge)
        };

        private bool _canEditMealType = true;
        public bool CanEditMealType
        {
            get { return _canEditMealType; }
            set { this.RaiseAndSetIfChanged(ref _canEditMealType, value); }
        }

        public void SetLogBookEntry(LogBookEntry logBookEntry, DataEntryMode mode)
        {
            // Modes not listed here leave CanEdit as it was.
            switch(mode)
            {
                case DataEntryMode.Add:
                    CanEdit = true;
                    break;
                case DataEntryMode.RecommendationAdditionalDetails:
                     // For example, a recommendation with a dose of 2 locks the meal, while the
                     // same entry with dose 0, no dose value or no insulin stays editable.
                     CanEdit = !logBookEntry.HasRecommendation || logBookEntry.Insulin == null || !logBookEntry.Insulin.Dose.HasValue
                                || logBookEntry.Insulin.Dose.Value == 0;
                    break;
                case DataEntryMode.Edit:
                case DataEntryMode.FromReminder:
                    CanEdit = !logBookEntry.HasRecommendation;
                    break;
            }

            LogBookEntry = logBookEntry;
            // Writes the same meal back only to raise a Meal change, since setting LogBookEntry
            // notifies just that property.
            Meal = LogBookEntry.Meal;
        }
    }
}
