/*
 * Reads every row of the recommendation_action table and turns each usable row into a
 * RecommendationAction, paired with the recommendation settings id from that row. Almost every
 * column is stored serialized or encrypted, so each value first passes through the Deserializer
 * and then through the JavaUtil helpers. Those helpers assign a field only when they invoke the
 * callback for it. The recommendation type and effect type tokens are mapped to domain enums, and
 * the stored bolus calculator input and output objects are copied field by field into domain
 * types. Rows are produced lazily, so conversion errors come up while the caller is iterating.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Com.Telvimex.Reusable.Application;
using Telvimex.AccuChekConnect.Presentation;
using Android.Runtime;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class RecommendationActionUpgrader
    {
        /// <summary>
        /// Table name followed by the column names read from each row.
        /// </summary>
        public const string Table = "recommendation_action";

        private const string CreatedDate = "created_date";
        private const string RecommendationSettingsId = "recommendation_settings_id";
        private const string RecType = "rec_type";
        private const string RecTotalInject = "rec_total_inject";
        private const string RecBgInject = "rec_bg_inject";
        private const string RecCarbInject = "rec_carb_inject";
        private const string RecCarbEat = "rec_carb_eat";
        private const string ActualInsulinInjected = "actual_insulin";
        private const string ActualCarbsEaten = "actual_carbs";
        private const string FastActingInsulin = "fast_acting_insulin";
        private const string EffectType = "effect_type";
        private const string EffectLabel = "effect_label";
        private const string Effect = "effect";
        private const string LogBookEntryUuid = "logbook_entry_uuid";
        private const string CalculatorInput = "calculator_input";
        private const string CalculatorOutput = "calculator_output";

        /// <summary>
        /// Stored tokens for the recommendation type, matched case-insensitively by
        /// ConvertRecommendationType.
        /// </summary>
        private const string Eat = "EAT";
        private const string Inject = "INJECT";
        private const string DoNothing = "DO_NOTHING";

        /// <summary>
        /// Stored tokens for the effect type; COMBO maps to HeEventType.Both, not to a value of the
        /// same name.
        /// </summary>
        private const string HealthState = "HEALTH_STATE";
        private const string Exercise = "EXERCISE";
        private const string Combo = "COMBO";

        /// <summary>
        /// The query runs now, but rows are decoded and exceptions thrown only while the returned
        /// sequence is enumerated, so the database must stay open until then.
        /// </summary>
        public static IEnumerable<ItemStore> Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            var cursor = database.Query(Table, null, null, null, null, null, null);
            return GetRecommendationAction(deserializer, cursor);
        }

        /// <summary>
        /// Result per row: the converted action plus the settings id, which is returned beside the
        /// action rather than set on it.
        /// </summary>
        public class ItemStore
        {
            public RecommendationAction RecommendationAction { get; set; }

            public int BlueNileRecommendationSettingsId { get; set; }
        }

        /// <summary>
        /// Iterator over the cursor; an empty table yields nothing because MoveToFirst returns
        /// false.
        /// </summary>
        private static IEnumerable<ItemStore> GetRecommendationAction(
            Deserializer deserializer,
            ICursor cursor)
        {
            if (!cursor.MoveToFirst())
            {
                yield break;
            }

            do
            {
                // Every column is read as raw text, and only the created date is read as a long;
                // the fast acting insulin and log book entry values are later used exactly as
                // read, without deserializing.
                var createdDate = CursorUtil.GetLong(cursor, CreatedDate);
                var recSettId = CursorUtil.GetString(cursor, RecommendationSettingsId);
                var recType = CursorUtil.GetString(cursor, RecType);
                var totalInject = CursorUtil.GetString(cursor, RecTotalInject);
                var bgInject = CursorUtil.GetString(cursor, RecBgInject);
                var carbInject = CursorUtil.GetString(cursor, RecCarbInject);
                var carbEat = CursorUtil.GetString(cursor, RecCarbEat);
                var actualInsulin = CursorUtil.GetString(cursor, ActualInsulinInjected);
                var actualCarb = CursorUtil.GetString(cursor, ActualCarbsEaten);
                var effectType = CursorUtil.GetString(cursor, EffectType);
                var effectLabel = CursorUtil.GetString(cursor, EffectLabel);
                var effect = CursorUtil.GetString(cursor, Effect);
                var fastAct = CursorUtil.GetString(cursor, FastActingInsulin);
                var logbookEntry = CursorUtil.GetString(cursor, LogBookEntryUuid);
                var advri = CursorUtil.GetString(cursor, CalculatorInput);
                var advro = CursorUtil.GetString(cursor, CalculatorOutput);

                // All values are decoded before the validity check, so even a row that is later
                // skipped goes through every deserializer call, and an exception from any of them
                // ends the enumeration.
                Java.Util.GregorianCalendar date = deserializer.DeserializeCalendar(JavaUtil.ToJavaLong(createdDate));
                Java.Lang.Integer id = deserializer.DeserializeInt(recSettId);
                string type = deserializer.DeserializeEncryptedString(recType);
                Java.Lang.Double totalInt = deserializer.DeserializeEncryptedDouble(totalInject);
                Java.Lang.Double bgInt = deserializer.DeserializeEncryptedDouble(bgInject);
                Java.Lang.Double carbInt = deserializer.DeserializeEncryptedDouble(carbInject);
                Java.Lang.Double carbE = deserializer.DeserializeEncryptedDouble(carbEat);
                Java.Lang.Double actIns = deserializer.DeserializeEncryptedDouble(actualInsulin);
                Java.Lang.Double actualC = deserializer.DeserializeEncryptedDouble(actualCarb);
                string et = deserializer.DeserializeEncryptedString(effectType);
                string el = deserializer.DeserializeEncryptedString(effectLabel);
                Java.Lang.Integer effectValue = deserializer.DeserializeEncryptedInt(effect);
                // Calculator input and output come back as untyped Java objects; they are cast to
                // their binding types only inside the callbacks further down.
                Java.Lang.Object ri = deserializer.DeserializeObjectFromString(advri);
                Java.Lang.Object ro = deserializer.DeserializeObjectFromString(advro);

                // A row without a settings id or a recommendation type is skipped silently; every
                // other field is optional and left at its default when absent.
                if (id != null && !String.IsNullOrEmpty(type))
                {
                    var result = new RecommendationAction();

                    // Timestamp, fast acting insulin and log book entry are set unconditionally,
                    // so a null date or null column passes straight through the conversion and
                    // assignment.
                    result.TimeStamp = JavaUtil.Convert(date);
                    result.FastActingInsulin = fastAct;
                    result.LogbookEntryUUID = logbookEntry;

                    // An unrecognised recommendation type or effect type token makes its converter
                    // throw, which ends the whole enumeration instead of dropping just this row.
                    JavaUtil.IfStringFromBlueNile(type, (recType) => result.RecType = ConvertRecommendationType(recType));
                    JavaUtil.IfObjectFromBlueNile(totalInt, (totalInject) => result.RecTotalInject = JavaUtil.Convert(totalInject));
                    JavaUtil.IfObjectFromBlueNile(bgInt, (bgInject) => result.RecBgInject = JavaUtil.Convert(bgInject));
                    JavaUtil.IfObjectFromBlueNile(carbInt, (carbInject) => result.RecCarbInject = JavaUtil.Convert(carbInject));
                    JavaUtil.IfObjectFromBlueNile(carbE, (carbEat) => result.RecCarbEat = JavaUtil.Convert(carbEat));
                    JavaUtil.IfObjectFromBlueNile(actIns, (actualInsulinInjected) => result.ActualInsulin = JavaUtil.Convert(actualInsulinInjected));
                    JavaUtil.IfObjectFromBlueNile(actualC, (actualCarbsEaten) => result.ActualCarbs = JavaUtil.Convert(actualCarbsEaten));
                    JavaUtil.IfStringFromBlueNile(et, (effectType) => result.EffectType = ConvertHeEventType(effectType));
                    JavaUtil.IfStringFromBlueNile(el, (label) => result.EffectLabel = label);
                    JavaUtil.IfObjectFromBlueNile(effectValue, (effect) => result.Effect = JavaUtil.Convert(effect));
                    // JavaCast converts the Java object reference to the concrete binding class;
                    // ConvertInput and ConvertOutput then copy its values into domain objects.
                    JavaUtil.IfObjectFromBlueNile(ri, (input) => result.CalcInput = ConvertInput(input.JavaCast<AdvRec_Or_HistoryRec_IN>()));
                    JavaUtil.IfObjectFromBlueNile(ro, (output) => result.CalcOutput = ConvertOutput(output.JavaCast<AdvRec_OUT>()));          

                    yield return new ItemStore
                    {                        
                        RecommendationAction = result,
                        BlueNileRecommendationSettingsId = JavaUtil.Convert(id),
                    };
                }
            } while (cursor.MoveToNext());
        }

        /// <summary>
        /// Copies the calculator output field by field; RecordContents and Crc are narrowed to
        /// ushort, and the bG-suffixed binding members map onto the BG-suffixed domain properties.
        /// </summary>
        private static BolusCalculatorAdviceOutput
            ConvertOutput(AdvRec_OUT output)
        {
            return new BolusCalculatorAdviceOutput()
            {
                RecordContents = (ushort)output.RecordContents,
                RecommendedCorrectionBolus = output.RecommendedCorrectionBolus,
                RecommendedMealBolus = output.RecommendedMealBolus,
                RecommendedTotalBolus = output.RecommendedTotalBolus,
                CarbSuggestion = output.CarbSuggestion,
                CurrentTarget = output.CurrentTarget,
                CorrectionMealIncrease = output.CorrectionMealIncrease,
                CorrectionDeltaBG = output.CorrectionDeltabG,
                CurrentlyAllowedBG = output.CurrentlyAllowedbG,
                CurrentDeltaBG = output.CurrentDeltabG,
                MaxAllowedBG = output.MaxAllowedbG,
                Crc = (ushort)output.Crc,
            };
        }

        /// <summary>
        /// Copies the calculator input field by field: start date, time and test flags are narrowed
        /// to byte, while record contents, acting time, offset time and Crc are narrowed to ushort.
        /// </summary>
        private static BolusCalculatorAdviceInput ConvertInput(AdvRec_Or_HistoryRec_IN input)
        {
            return new BolusCalculatorAdviceInput()
            {
                StartYear = (byte)input.StartYear,
                StartMonth = (byte)input.StartMonth,
                StartDay = (byte)input.StartDay,
                StartHours = (byte)input.StartHours,
                StartMinutes = (byte)input.StartMinutes,
                TestFlags = (byte)input.TestFlags,
                RecordContents = (ushort)input.RecordContents,
                Concentration = input.Concentration,
                CarbAmount = input.CarbAmount,
                HealthPercentage = input.HealthPercentage,
                UserSelectedCorrectionBolus = input.UserSelectedCorrectionBolus,
                UserSelectedMealBolus = input.UserSelectedMealBolus,
                ConfirmedCorrectionBolus = input.ConfirmedCorrectionBolus,
                ConfirmedMealBolus = input.ConfirmedMealBolus,
                CurrentlyAllowedBG = input.CurrentlyAllowedbG,
                CarbRatioInsulin = input.CarbRatioInsulin,
                CarbRatioCarb = input.CarbRatioCarb,
                InsulinSensitivityInsulin = input.InsulinSensitivityInsulin,
                InsulinSensitivityBG = input.InsulinSensitivitybG,
                SnackLimit = input.SnackLimit,
                MealRise = input.MealRise,
                ActingTime = (ushort)input.ActingTime,
                OffsetTime = (ushort)input.OffsetTime,
                BGLowerTarget = input.GetbGLowerTarget(),
                BGUpperTarget = input.GetbGUpperTarget(),
                Crc = (ushort)input.Crc,
            };
        }

        /// <summary>
        /// Matches the token ignoring case, so eat, Eat and EAT all give EAT; null, empty or any
        /// other token throws an analytics exception keyed recommendationActionUpgradeFailure.
        /// </summary>
        private static RecommendationAction.RecommendationType
            ConvertRecommendationType(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                throw new InfoForAnalyticException("recommendationActionUpgradeFailure", "Recommendation Action Upgrader encountered invalid Recommendation Type");
            }
            else if (Eat.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                return RecommendationAction.RecommendationType.EAT;
            }
            else if (Inject.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                return RecommendationAction.RecommendationType.INJECT;
            }
            else if (DoNothing.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                return RecommendationAction.RecommendationType.DO_NOTHING;
            }
            else
            {
                throw new InfoForAnalyticException("recommendationActionUpgradeFailure", "Recommendation Action Upgrader encountered unknown Recommendation Type");
            }
        }

        /// <summary>
        /// Works the same way for the effect type: COMBO gives Both, EXERCISE gives Exercise and
        /// HEALTH_STATE gives HealthEvent, ignoring case, and anything else, including an empty
        /// value, throws.
        /// </summary>
        private static HeEventType ConvertHeEventType(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                throw new InfoForAnalyticException("recommendationActionUpgradeFailure", "Recommendation Action Upgrader encountered invalid He Event Type");
            }
            else if (Combo.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                return HeEventType.Both;
            }
            else if (Exercise.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                return HeEventType.Exercise;
            }
            else if (HealthState.Equals(input, StringComparison.OrdinalIgnoreCase))
            {
                return HeEventType.HealthEvent;
            }
            else
            {
                throw new InfoForAnalyticException("recommendationActionUpgradeFailure", "Recommendation Action Upgrader encountered unknown He Event Type");
            }
        }
    }  
}
