/*
 * Maps one logbook entry field to the localized title and the image name shown for it in the
 * section ordering list.
 */
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class EntrySectionViewModel
    {
        public string Title { get; private set; }

        public string Image { get; private set; }

        /// <summary>
        /// Public, so the properties can be reassigned after construction; the constructor uses it
        /// to set all three together.
        /// </summary>
        public void Initialize(LogBookEntryField type, string title, string image)
        {
            Title = title;
            Type = type;
            Image = image;
        }

        /// <summary>
        /// Each known field picks a resource title and an image name; for example, MealInfo gets
        /// EntryMealInfoMetric and carbs_icon. A value not listed in the switch never reaches
        /// Initialize, so Title and Image stay null and Type stays at the enum's default rather
        /// than the argument.
        /// </summary>
        public EntrySectionViewModel(LogBookEntryField type)
        {
            switch (type)
            {
                case LogBookEntryField.BloodPressure:
                    Initialize(type, AppResources.EntryBp, "blood_pressure");
                    break;
                case LogBookEntryField.EnergyLevel:
                    Initialize(type, AppResources.EntryEnergyLevel, "energy");
                    break;
                case LogBookEntryField.Exercise:
                    Initialize(type, AppResources.EntryExercise, "exercise");
                    break;
                case LogBookEntryField.HealthState:
                    Initialize(type, AppResources.EntryHealthStates, "health_state");
                    break;
                case LogBookEntryField.Insulin:
                    Initialize(type, AppResources.EntryInsulin, "insulin");
                    break;
                case LogBookEntryField.MealInfo:
                    Initialize(type, AppResources.EntryMealInfoMetric, "carbs_icon");
                    break;
                case LogBookEntryField.Medication:
                    Initialize(type, AppResources.EntryMedications, "medication");
                    break;
                case LogBookEntryField.Notes:
                    Initialize(type, AppResources.EntryNotes, "notes");
                    break;
                case LogBookEntryField.Picture:
                    Initialize(type, AppResources.EntryPicture, "photo");
                    break;
                case LogBookEntryField.Weight:
                    Initialize(type, AppResources.EntryWeight, "weight");
                    break;
            }

        }

        /// <summary>
        /// ReorderSettingsViewModel reads this back when saving the new order.
        /// </summary>
        public LogBookEntryField Type { get; private set; }
    }
}
