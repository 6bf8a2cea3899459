/*
 * Reads every row of the recommendation_settings SQLite table and turns each row into a core
 * RecommendationSettings model paired with the row's integer id. Upgrade runs the query and hands
 * the cursor to an iterator, so rows are read, deserialized and converted only as the caller
 * enumerates the result. For each row, the scalar columns and blobs go through the Java
 * deserializer into Java domain objects. ConvertBolusSettings, ConvertTimeBlock,
 * ConvertHealthEvent and ConvertExerciseType then map those objects into core types. Conversion
 * errors surface as InfoForAnalyticException partway through enumeration, after earlier rows have
 * already been yielded.
 */
using Android.Database.Sqlite;

using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

using RecommendationSettingsCoreModel = Telvimex.AccuChekConnect.Core.DomainModel.Calc.RecommendationSettings;
using RecommendationSettingsAndroidModel = Com.Telvimex.Acconnect.Application.Domainmodel.RecommendationSettings;
using Android.Database;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class RecommendationSettingsUpgrader
    {
        /// <summary>
        /// Name of the table that Upgrade queries; the private constants below name the columns
        /// read from each row through CursorUtil.
        /// </summary>
        public const string Table = "recommendation_settings";

        private const string Id = "_id";
        private const string CreatedDate = "created_date";
        private const string LogbookEntryUuid = "logbook_entry_uuid";
        private const string RecType = "rec_type";
        private const string BolusSettings = "bolus_settings";
        private const string BolusAdvancedSettings = "bolus_advanced_settings";
        private const string TimeBlocks = "timeblocks";
        private const string Exercises = "exercises";
        private const string HealthStates = "healthstates";

        private const string HealthStateType = "HEALTH_STATE";
        private const string ExerciseType = "EXERCISE";

        /// <summary>
        /// Result for one row: the converted setting plus the value of the row's _id column. That
        /// id is always set on a yielded item, because a row without it throws before an item is
        /// built.
        /// </summary>
        public class ItemStore
        {
            public RecommendationSettingsCoreModel RecommendationSetting { get; set; }
            public int BlueNileRecommendationSettingId { get; set; }
        }

        /// <summary>
        /// The full-table query runs immediately, but the returned sequence is lazy. The cursor is
        /// read only during enumeration, so the database must stay open until the caller has
        /// finished iterating.
        /// </summary>
        public static IEnumerable<ItemStore> Upgrade(Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer, SQLiteDatabase database)
        {
            ICursor cursor = database.Query(Table, null, null, null, null, null, null);

            return GetRecommendationSettings(deserializer, cursor);
        }

        /// <summary>
        /// Walks the cursor with a do-while loop. If MoveToFirst returns false, the table is empty
        /// and nothing is yielded. Otherwise each row is converted and yielded before MoveToNext
        /// advances to the next row.
        /// </summary>
        static IEnumerable<ItemStore> GetRecommendationSettings(Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer, ICursor cursor)
        {
            if (!cursor.MoveToFirst())
                yield break;

            do
            {
                int? id = CursorUtil.GetInt(cursor, Id);
                string logBookUUid = CursorUtil.GetString(cursor, LogbookEntryUuid);
                long? createdDate = CursorUtil.GetLong(cursor, CreatedDate);
                string recType = CursorUtil.GetString(cursor, RecType);
                byte[] bolusSettings = CursorUtil.GetBlob(cursor, BolusSettings);
                byte[] bolusAdvancedSettings = CursorUtil.GetBlob(cursor, BolusAdvancedSettings);
                byte[] timeBlocks = CursorUtil.GetBlob(cursor, TimeBlocks);
                byte[] healthStates = CursorUtil.GetBlob(cursor, HealthStates);
                byte[] exercises = CursorUtil.GetBlob(cursor, Exercises);

                // Every column is deserialized before any presence check, so the deserializer is
                // handed whatever the row held, including nulls wherever a column read returned
                // one.
                Java.Util.GregorianCalendar timeStamp = deserializer.DeserializeCalendar(JavaUtil.ToJavaLong(createdDate));
                Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings javaBolusSetting = deserializer.DeserializeBolusSettings(bolusSettings);
                Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings javaBolusAdvancedSetting = deserializer.DeserializeBolusAdvancedSettings(bolusAdvancedSettings);
                IList<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.TimeBlock> javaTimeBlocks = deserializer.DeserializeTimeBlock(timeBlocks);
                IList<Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises> javaHealthStates = deserializer.DeserializeHealthStatesExercises(healthStates);
                // Health states and exercises share one Java type and one deserializer method.
                // Which converter a list is passed to decides the event-type check applied to its
                // entries.
                IList<Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises> javaExerciseStates = deserializer.DeserializeHealthStatesExercises(exercises);

                RecommendationSettingsCoreModel setting = new RecommendationSettingsCoreModel();
                // Each optional field is assigned only inside the helper's callback, so a field
                // the helper skips keeps its default on the new setting.
                JavaUtil.IfStringFromBlueNile(logBookUUid, logBookUUid => setting.LogbookEntryUUID = logBookUUid);
                setting.TimeStamp = JavaUtil.Convert(timeStamp);
                setting.RecType = recType;
                setting.BolusSettings = ConvertBolusSettings(javaBolusSetting, javaBolusAdvancedSetting);
                // The converters turn null list entries into null, and the Where filter drops
                // them. For example, a list of three entries with one null yields two core time
                // blocks.
                JavaUtil.IfObjectFromBlueNile(javaTimeBlocks, timeBlocks => setting.TimeBlocks = timeBlocks.Select(ConvertTimeBlock).Where(block => block != null).ToList());
                JavaUtil.IfObjectFromBlueNile(javaHealthStates, healthStates => setting.HealthStates = healthStates.Select(ConvertHealthEvent).Where(state => state != null).ToList());
                JavaUtil.IfObjectFromBlueNile(javaExerciseStates, exerciseStates => setting.Exercises = exerciseStates.Select(ConvertExerciseType).Where(state => state != null).ToList());

                // The id is checked only after the whole row has been converted, so a conversion
                // failure in the same row is reported first. Either exception stops the
                // enumeration at this row.
                if (!id.HasValue)
                {
                    throw new Core.Upgrade.InfoForAnalyticException("recommendationSettingsUpgradeFailure", "Recommendation Setting encountered with invalid Id");
                }

                yield return new ItemStore
                {
                    BlueNileRecommendationSettingId = id.Value,
                    RecommendationSetting = setting,
                };

            } while (cursor.MoveToNext());
        }

        /// <summary>
        /// Maps one entry of the health-state list. A null entry gives null, which the caller
        /// filters out. An entry of any other event type aborts the upgrade instead of being
        /// skipped.
        /// </summary>
        private static Core.DomainModel.HealthEvent ConvertHealthEvent(Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises healthStateExercise)
        {
            if (healthStateExercise == null)
            {
                return null;
            }

            if (healthStateExercise.Type != Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType.HealthState)
            {
                throw new Core.Upgrade.InfoForAnalyticException("recommendationSettingsUpgradeFailure", "Non Health State found in RecommendationSettings Health State field.");
            }

            Core.DomainModel.HealthEvent healthEvent = new Core.DomainModel.HealthEvent();
            healthEvent.Title = healthStateExercise.Title;
            healthEvent.Created = JavaUtil.Convert(healthStateExercise.Timestamp);
            // Effect is optional; when the helper does not invoke the callback, Effect keeps its
            // HealthEvent default.
            JavaUtil.IfObjectFromBlueNile(healthStateExercise.Effect, effect => healthEvent.Effect = JavaUtil.Convert(effect));

            return healthEvent;
        }

        /// <summary>
        /// Mirrors ConvertHealthEvent for the exercise list: null passes through as null, and any
        /// entry whose type is not Exercise throws.
        /// </summary>
        private static Core.DomainModel.ExerciseType ConvertExerciseType(Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises healthStateExercise)
        {
            if (healthStateExercise == null)
            {
                return null;
            }

            if (healthStateExercise.Type != Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType.Exercise)
            {
                throw new Core.Upgrade.InfoForAnalyticException("recommendationSettingsUpgradeFailure", "Non Exercise found in RecommendationSettings Exercise field.");
            }

            Core.DomainModel.ExerciseType exercise = new Core.DomainModel.ExerciseType();
            exercise.Title = healthStateExercise.Title;
            exercise.Created = JavaUtil.Convert(healthStateExercise.Timestamp);
            JavaUtil.IfObjectFromBlueNile(healthStateExercise.Effect, effect => exercise.Effect = JavaUtil.Convert(effect));

            return exercise;
        }

        /// <summary>
        /// Builds a core time block from the Java values. Time is passed to Core.Time.FromMinutes,
        /// so a Time of 480 becomes 480 minutes. All glucose values are labelled mg/dL and the carb
        /// base value grams, with no numeric unit conversion applied.
        /// </summary>
        private static Core.DomainModel.Calc.TimeBlock ConvertTimeBlock(Com.Telvimex.Acconnect.Application.Domainmodel.Calc.TimeBlock timeBlock)
        {
            if (timeBlock == null)
            {
                return null;
            }

            return new Core.DomainModel.Calc.TimeBlock(
                Core.Time.FromMinutes(timeBlock.Time),
                new Core.DomainModel.Bg(JavaUtil.ConvertDecimal(timeBlock.TargetRangeLower), Core.DomainModel.Units.BloodGlucoseUnit.Mgdl),
                new Core.DomainModel.Bg(JavaUtil.ConvertDecimal(timeBlock.TargetRangeUpper), Core.DomainModel.Units.BloodGlucoseUnit.Mgdl),
                JavaUtil.ConvertDecimal(timeBlock.CarbRatioUnits),
                new Core.DomainModel.Carb(JavaUtil.ConvertDecimal(timeBlock.CarbRatioBaseValue), Core.DomainModel.Units.CarbUnit.Grams),
                JavaUtil.ConvertDecimal(timeBlock.InsulinSensitivityUnits),
                new Core.DomainModel.Bg(JavaUtil.ConvertDecimal(timeBlock.InsulinSensitivityBaseValue), Core.DomainModel.Units.BloodGlucoseUnit.Mgdl));
        }

        /// <summary>
        /// Merges the basic and advanced Java bolus settings into one core object. Null basic
        /// settings give null. Null advanced settings give an object with only the basic fields
        /// filled.
        /// </summary>
        internal static Core.DomainModel.Calc.BolusSettings ConvertBolusSettings(Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings javaBolusSettings, Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings javaBolusAdvancedSettings)
        {
            if (javaBolusSettings == null)
            {
                return null;
            }

            Core.DomainModel.Calc.BolusSettings bolusSettings = new Core.DomainModel.Calc.BolusSettings();

            Core.DomainModel.Bg lower = null;
            Core.DomainModel.Bg upper = null;

            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.TargetRangeLowerDefault, value => lower = new Core.DomainModel.Bg((decimal)JavaUtil.Convert(value), Core.DomainModel.Units.BloodGlucoseUnit.Mgdl));
            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.TargetRangeUpperDefault, value => upper= new Core.DomainModel.Bg((decimal)JavaUtil.Convert(value), Core.DomainModel.Units.BloodGlucoseUnit.Mgdl));

            // Both target bounds are required. If either is missing, this row's upgrade fails
            // instead of producing a settings object without a target range.
            if (lower == null || upper == null)
            {
                throw new Core.Upgrade.InfoForAnalyticException("recommendationSettingsUpgradeFailure", "Recommendation Settings Upgrader Target Ranges Invalid.");
            }

            // Named arguments pin each bound to its parameter, whatever the constructor's
            // parameter order.
            bolusSettings.TargetRange = new Core.DomainModel.Calc.TargetRange(upper: upper, lower: lower);

            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.MealRise, mealRise => bolusSettings.MealRise = JavaUtil.Convert(mealRise));

            Core.DomainModel.Carb carbRatioCarb = null;
            double? carbRatioInsulin = null;

            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.CarbRatioUnitDefault, carbUnitDef => carbRatioCarb = new Core.DomainModel.Carb((decimal)JavaUtil.Convert(carbUnitDef), Core.DomainModel.Units.CarbUnit.Grams));
            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.CarbRatioValueDefault, carbRatioValueDef => carbRatioInsulin = JavaUtil.Convert(carbRatioValueDef));

            // A carb ratio needs both halves. A CarbRatioUnitDefault of 10 and a
            // CarbRatioValueDefault of 1.0 give a ratio of 10 g to 1.0. If either is absent,
            // CarbRatio is left unset rather than throwing.
            if (carbRatioCarb != null && carbRatioInsulin.HasValue)
            {
                bolusSettings.CarbRatio = new Core.DomainModel.Calc.CarbRatio(carbRatioCarb, carbRatioInsulin.Value);
            }

            double? insulinSensitivityInsulin = null;
            Core.DomainModel.Bg insulinSensitivityBg = null;

            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.InsulinSensitivityUnitsDefault, insulinSensUnitDef => insulinSensitivityInsulin = JavaUtil.Convert(insulinSensUnitDef));
            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.InsulinSensitivityValueDefault, insulinSensValueDef => insulinSensitivityBg = new Core.DomainModel.Bg((decimal)JavaUtil.Convert(insulinSensValueDef), Core.DomainModel.Units.BloodGlucoseUnit.Mgdl));

            // Same rule as the carb ratio: the sensitivity is set only when both the insulin
            // amount and the mg/dL value were present.
            if (insulinSensitivityInsulin.HasValue && insulinSensitivityBg != null)
            {
                bolusSettings.InsulinSensitivity = new Core.DomainModel.Calc.InsulinSensitivity(insulinSensitivityBg, insulinSensitivityInsulin.Value);
            }

            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.MaxInsulinDose, maxInsulin => bolusSettings.MaxInsulinDose = JavaUtil.Convert(maxInsulin));
            JavaUtil.IfObjectFromBlueNile(javaBolusSettings.CompletedBasicSetup, completedSetup => bolusSettings.CompletedBasicSetup = JavaUtil.Convert(completedSetup));

            // TimeStamp is converted directly, without the presence helper used for the other
            // fields.
            bolusSettings.TimeStamp = JavaUtil.Convert(javaBolusSettings.TimeStamp);

            // Advanced settings are optional. Returning here leaves BolusInsulinId, SnackSize,
            // OffsetTime, ActingTime and BolusIncrement at their defaults.
            if (javaBolusAdvancedSettings == null)
            {
                return bolusSettings;
            }

            // BolusInsulinId is copied as is, with no presence check.
            bolusSettings.BolusInsulinId = javaBolusAdvancedSettings.BolusInsulinId;

            JavaUtil.IfObjectFromBlueNile(javaBolusAdvancedSettings.SnackSize, size => bolusSettings.SnackSize = JavaUtil.Convert(size));
            // Offset and acting times arrive as strings and pass through ConvertTimeSpan only when
            // the string helper invokes the callback.
            JavaUtil.IfStringFromBlueNile(javaBolusAdvancedSettings.OffsetTime, time => bolusSettings.OffsetTime = JavaUtil.ConvertTimeSpan(time));
            JavaUtil.IfStringFromBlueNile(javaBolusAdvancedSettings.ActingTime, time => bolusSettings.ActingTime = JavaUtil.ConvertTimeSpan(time));
            JavaUtil.IfObjectFromBlueNile(javaBolusAdvancedSettings.BolusIncrement, increment => bolusSettings.BolusIncrement = JavaUtil.Convert(increment));

            return bolusSettings;
        }
    }
}
