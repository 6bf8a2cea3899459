/*
 * Builds child ids by joining an entry uuid, a separator and a fixed tag, so "e1" with the meal
 * tag gives "e1_MEAL". Each method is plain string concatenation with no checks. A null uuid acts
 * as an empty string, giving "_MEAL". The indexed variants add a position so that several items
 * under one entry get different ids.
 */
namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class UUIDGenerator
    {
        /// <summary>
        /// These are public, assignable statics. Changing one alters every id built afterward, so
        /// new ids would no longer match ids made earlier.
        /// </summary>
        public static string separator = "_";
        public static string insulinUUID = "INSULIN";
        public static string mealUUID = "MEAL";
        public static string exerciseUUID = "EXERCISE";
        public static string notesUUID = "NOTES";
        public static string medicationUUID = "MEDICATION";
        public static string healthStateUUID = "HEALTHSTATE";
        public static string weightUUID = "WEIGHT";
        public static string systolicUUID = "SYSTOLIC";
        public static string diastolicUUID = "DIASTOLIC";
        public static string mealBolusUUID = "MEALBOLUS";
        public static string correctionBolusUUID = "CORRECTIONBOLUS";
        public static string totalBolusUUID = "TOTALBOLUS";
        public static string advicedCarbsUUID = "ADVICEDCARBS";
        private static string recurrenceUUID = "RECURRANCE";

        public static string GenerateInsulinUUID(string uuid)
        {
            return uuid + separator + insulinUUID;
        }

        public static string GenerateMealUUID(string uuid)
        {
            return uuid + separator + mealUUID;
        }

        public static string GenerateExerciseUUID(string uuid)
        {
            return uuid + separator + exerciseUUID;
        }

        public static string GenerateNotesUUID(string uuid)
        {
            return uuid + separator + notesUUID;
        }

        /// <summary>
        /// The index follows the tag with no separator, so ("e1", 2) gives "e1_MEDICATION2". Health
        /// state ids differ by placing a separator before the index.
        /// </summary>
        public static string GenerateMedicationUUID(string uuid, int index)
        {
            return uuid + separator + medicationUUID + index;
        }

        /// <summary>
        /// ("e1", 2) gives "e1_HEALTHSTATE_2".
        /// </summary>
        public static string GenerateHealthStateUUID(string uuid, int index)
        {
            return uuid + separator + healthStateUUID + separator + index;
        }
        public static string GenerateWeightUUID(string uuid)
        {
            return uuid + separator + weightUUID;
        }

        public static string GenerateBPSystolicUUID(string uuid)
        {
            return uuid + separator + systolicUUID;
        }

        public static string GenerateBPDiastolicUUID(string uuid)
        {
            return uuid + separator + diastolicUUID;
        }

        public static string GenerateMealBolusUUID(string uuid)
        {
            return uuid + separator + mealBolusUUID;
        }

        public static string GenerateCorrectionBolusUUID(string uuid)
        {
            return uuid + separator + correctionBolusUUID;
        }

        public static string GenerateTotalBolusUUID(string uuid)
        {
            return uuid + separator + totalBolusUUID;
        }

        public static string GenerateAdvicedCarbsUUID(string uuid)
        {
            return uuid + separator + advicedCarbsUUID;
        }

        /// <summary>
        /// Uses the private tag with the same layout as medication ids: ("e1", 3) gives
        /// "e1_RECURRANCE3".
        /// </summary>
        public static string GenerateRecurrenceUUID(string uuid,int index)
        {
            return uuid + separator + recurrenceUUID + index;
        }
    }
}
