using System;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// A photo attached to a logbook entry, tagged with the part of the entry it shows.
    /// </summary>
    public class Picture
    {
        /// <summary>
        /// The entry field a photo belongs to. Stored by name.
        /// </summary>
        public enum PictureType
        {
            Bg,
            Meal,
            Insulin,
            Exercise,
            Medications,
            BloodPressure,
            Weight,
            Notes,
            HealthEvents
        }

        /// <summary>
        /// How the photo's URI is reached again later: as given, through a permission kept across
        /// restarts, as an absolute file URI, or through the file path behind it. Stored by name.
        /// </summary>
        public enum UriRefreshType
        {
            None,
            PersistablePermission,
            Absolute,
            UseFilePath
        }

        public static readonly Func<Picture, bool> IsBloodGlucose = p => p.AssociatedEntry == PictureType.Bg;
        public static readonly Func<Picture, bool> IsMeal = p => p.AssociatedEntry == PictureType.Meal;
        public static readonly Func<Picture, bool> IsNotMeal = p => p.AssociatedEntry != PictureType.Meal;
        public static readonly Func<Picture, bool> IsInsulin = p => p.AssociatedEntry == PictureType.Insulin;
        public static readonly Func<Picture, bool> IsExercise = p => p.AssociatedEntry == PictureType.Exercise;
        public static readonly Func<Picture, bool> IsMedications = p => p.AssociatedEntry == PictureType.Medications;
        public static readonly Func<Picture, bool> IsBloodPressure = p => p.AssociatedEntry == PictureType.BloodPressure;
        public static readonly Func<Picture, bool> IsWeight = p => p.AssociatedEntry == PictureType.Weight;
        public static readonly Func<Picture, bool> IsNotes = p => p.AssociatedEntry == PictureType.Notes;

        public int Id { get; set; }
        public int LogBookEntryId { get; set; }
        public PictureType AssociatedEntry { get; set; }
        public string PicturePath { get; set; }
        public string SlotId { get; set; }
        public UriRefreshType PicturePathRefreshType { get; set; }

        public static Picture OfType(PictureType type, UriRefreshType refreshType, string picturePath)
        {
            return new Picture
            {
                AssociatedEntry = type,
                PicturePathRefreshType = refreshType,
                PicturePath = picturePath
            };
        }

        public static Picture OfMeal(string picturePath)
        {
            return OfType(PictureType.Meal, UriRefreshType.None, picturePath);
        }
    }
}
