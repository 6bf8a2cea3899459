/*
 * Extension methods translate domain enums into the short text codes written to backups, and for
 * several of them parse those codes back. Writers map each known member to a fixed token and send
 * any other value to a fallback: an empty string, "BLANK", "3", "None" or "NONE". Readers compare
 * exactly and case-sensitively, and any unrecognised, empty or null text yields a default member
 * instead of failing. The methods keep no state, so they can be called in any order. A separate
 * fixed table maps one integer identifier numbering onto another.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public static class UnitBackupConversions
    {
        /// <summary>
        /// Bolus becomes "1" and Basal "2". Every other value, including an undefined cast, falls
        /// to "3".
        /// </summary>
        public static string ToBackup(this InsulinSlotType value)
        {
            switch (value)
            {
                case InsulinSlotType.Bolus:
                    return "1";
                case InsulinSlotType.Basal:
                    return "2";
                default:
                    return "3"; 
            }
        }

        /// <summary>
        /// Fixed lookup where inputs 0 through 26 each have an entry, so 12 returns 2000 and 26
        /// returns 4011. Zero maps to itself. Any value outside that range, negatives included,
        /// also returns 0, so that result alone does not show whether the input was known.
        /// </summary>
        public static int UpgradeAmazonIdToBlueNileId(int amazonId)
        {
            switch (amazonId)
            {
                case 0:
                    return 0;
                case 1:
                    return 3000;
                case 2:
                    return 3001;
                case 3:
                    return 3002;
                case 4:
                    return 3003;
                case 5:
                    return 3004;
                case 6:
                    return 3005;
                case 7:
                    return 3006;
                case 8:
                    return 3007;
                case 9:
                    return 3008;
                case 10:
                    return 3009;
                case 11:
                    return 3010;
                case 12:
                    return 2000;
                case 13:
                    return 4007;
                case 14:
                    return 2003;
                case 15:
                    return 3015;
                case 16:
                    return 3016;
                case 17:
                    return 6000;
                case 18:
                    return 4008;
                case 19:
                    return 5011;
                case 20:
                    return 4009;
                case 21:
                    return 3029;
                case 22:
                    return 2009;
                case 23:
                    return 2010;
                case 24:
                    return 5013;
                case 25:
                    return 1010;
                case 26:
                    return 4011;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// MealSize.None is written as "FASTING", not "NONE". Both NotSpecified and any undefined
        /// value become "BLANK".
        /// </summary>
        public static string ToBackup(this MealSize value)
        {
            switch (value)
            {
                case MealSize.Large:
                    return "LARGE";
                case MealSize.Medium:
                    return "MEDIUM";
                case MealSize.None:
                    return "FASTING";
                case MealSize.Small:
                    return "SMALL";
                case MealSize.NotSpecified:
                    return "BLANK";
                default:
                    return "BLANK";
            }
        }

        /// <summary>
        /// Inverse of the MealSize writer, so "FASTING" reads back as MealSize.None. Lower-case,
        /// unknown or null text falls to NotSpecified, the same result as "BLANK". Every defined
        /// member therefore round-trips unchanged.
        /// </summary>
        public static MealSize ToMealSize(this string value)
        {
            switch (value)
            {
                case "LARGE":
                    return MealSize.Large;
                case "MEDIUM":
                    return MealSize.Medium;
                case "FASTING":
                    return MealSize.None;
                case "BLANK":
                    return MealSize.NotSpecified;
                case "SMALL":
                    return MealSize.Small;
                default:
                    return MealSize.NotSpecified;
            }
        }

        /// <summary>
        /// Unknown units are written as an empty string, which ToBloodPressureUnit reads back as
        /// Mmhg.
        /// </summary>
        public static string ToBackup(this BloodPressureUnit unit)
        {
            switch (unit)
            {
                case BloodPressureUnit.Kpa:
                    return "kPa";
                case BloodPressureUnit.Mmhg:
                    return "mmHg";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only the exact text "kPa" selects Kpa. "kpa", empty and null all yield Mmhg, because
        /// Equals called on the literal returns false for null rather than throwing.
        /// </summary>
        public static BloodPressureUnit ToBloodPressureUnit(this string value)
        {
            if ("kPa".Equals(value))
            {
                return BloodPressureUnit.Kpa;
            }
            return BloodPressureUnit.Mmhg;
        }

        /// <summary>
        /// Tokens are lower-case, and the CE members keep their numeric suffix, so CE_115 becomes
        /// "ce_115". Unknown values write an empty string.
        /// </summary>
        public static string ToBackup(this CarbUnit unit)
        {
            switch (unit)
            {
                case CarbUnit.BE:
                    return "be";
                case CarbUnit.BW:
                    return "bw";
                case CarbUnit.CB:
                    return "cb";
                case CarbUnit.CE_112:
                    return "ce_112";
                case CarbUnit.CE_115:
                    return "ce_115";
                case CarbUnit.CE_120:
                    return "ce_120";
                case CarbUnit.Grams:
                    return "grams";
                case CarbUnit.KE:
                    return "ke";
                case CarbUnit.PTGL:
                    return "ptgl";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Unmatched text, including null and the empty string written for unknown units, leaves
        /// the switch and returns Grams. An undefined unit therefore comes back as Grams.
        /// </summary>
        public static CarbUnit ToCarbUnit(this string unit)
        {
            switch (unit)
            {
                case "be":
                    return CarbUnit.BE;
                case "bw":
                    return CarbUnit.BW;
                case "cb":
                    return CarbUnit.CB;
                case "ce_112":
                    return CarbUnit.CE_112;
                case "ce_115":
                    return CarbUnit.CE_115;
                case "ce_120":
                    return CarbUnit.CE_120;
                case "grams":
                    return CarbUnit.Grams;
                case "ke":
                    return CarbUnit.KE;
                case "ptgl":
                    return CarbUnit.PTGL;
            }
            return CarbUnit.Grams;
        }

        /// <summary>
        /// Unknown calorie units write an empty string.
        /// </summary>
        public static string ToBackup(this CalorieUnit unit)
        {
            switch (unit)
            {
                case CalorieUnit.Calorie:
                    return "cal";
                case CalorieUnit.Kcal:
                    return "kcal";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only "cal" selects Calorie. "kcal", empty, null and any other text give Kcal, so both
        /// written tokens round-trip.
        /// </summary>
        public static CalorieUnit ToCalorieUnit(this string value)
        {
            if ("cal".Equals(value))
            {
                return CalorieUnit.Calorie;
            }
            return CalorieUnit.Kcal;
        }

        public static string ToBackup(this WeightUnit unit)
        {
            switch (unit)
            {
                case WeightUnit.Kg:
                    return "kg";
                case WeightUnit.Lbs:
                    return "lbs";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only exact "kg" gives Kg. Everything else, including the empty string written for
        /// unknown units, gives Lbs.
        /// </summary>
        public static WeightUnit ToWeightUnit(this string value)
        {
            if ("kg".Equals(value))
            {
                return WeightUnit.Kg;
            }
            return WeightUnit.Lbs;
        }
        
        /// <summary>
        /// Maps the numbered members to words, from Five as "Great" down to One as "Poor". Any
        /// other value, such as an unset or undefined level, writes "None".
        /// </summary>
        public static string ToBackup(this EnergyLevelType value)
        {
            switch (value)
            {
                case EnergyLevelType.Five:
                    return "Great";
                case EnergyLevelType.Four:
                    return "High";
                case EnergyLevelType.Three:
                    return "Medium";
                case EnergyLevelType.Two:
                    return "Low";
                case EnergyLevelType.One:
                    return "Poor";
                default:
                    return "None";
            }
        }
        
        /// <summary>
        /// Before/after pairs share a stem with _PRE and _POST suffixes. BgEvent.Fasting writes
        /// "FASTING", the same token MealSize.None uses, so the field a token sits in decides which
        /// enum it means.
        /// </summary>
        public static string ToBackup(this BgEvent value)
        {
            switch (value)
            {
                case BgEvent.None:
                    return "NONE";

                case BgEvent.BreakfastBefore:
                    return "BREAKFAST_PRE";

                case BgEvent.BreakfastAfter:
                    return "BREAKFAST_POST";

                case BgEvent.LunchBefore:
                    return "LUNCH_PRE";

                case BgEvent.LunchAfter:
                    return "LUNCH_POST";

                case BgEvent.DinnerBefore:
                    return "DINNER_PRE";

                case BgEvent.DinnerAfter:
                    return "DINNER_POST";

                case BgEvent.SnackBefore:
                    return "SNACK_PRE";

                case BgEvent.SnackAfter:
                    return "SNACK_POST";

                case BgEvent.Bedtime:
                    return "BEDTIME";

                case BgEvent.Fasting:
                    return "FASTING";

                case BgEvent.Other:
                    return "OTHER";

                case BgEvent.ExerciseBefore:
                    return "EXERCISE_PRE";

                case BgEvent.ExerciseAfter:
                    return "EXERCISE_POST";

                case BgEvent.HighBg:
                    return "HIGH_BG";

                case BgEvent.HighBgAfter:
                    return "HIGH_BG_POST";

                case BgEvent.LowBg:
                    return "LOW_BG";

                case BgEvent.LowBgAfter:
                    return "LOW_BG_POST";

                case BgEvent.InsulinBefore:
                    return "INSULIN_PRE";

                case BgEvent.InsulinAfter:
                    return "INSULIN_POST";

                // Undefined values write "NONE", so they cannot be told apart from BgEvent.None.
                default:
                    return "NONE";
            }
        }
    }
}
