/*
 * Converts every row of the legacy health states and exercises table into a HealthEvent or an
 * exercise object with a decrypted title, an effect and a decoded timestamp.
 * GetHealthStatesOrExercises yields each row as a tuple tagged with its kind. Upgrade reads all of
 * these tuples and splits them by tag into the two collections of a single ItemStore. A missing
 * value or an unknown type throws InfoForAnalyticException and stops the upgrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Java.Util;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Upgrade;
using ExerciseModel = Telvimex.AccuChekConnect.Core.DomainModel.ExerciseType;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class HealthStatesExercisesUpgrader
    {
        public const string Table = "health_states_exercises";

        private const string Timestamp = "timestamp";
        private const string Type = "type";
        private const string Title = "title";
        private const string Effect = "effect";
        /// <summary>
        /// Expected values of the type column, which are also reused as the tuple tags.
        /// </summary>
        private const string HealthStateType = "HEALTH_STATE";
        private const string ExerciseType = "EXERCISE";

        public static ItemStore Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            var query = database.Query(Table, null, null, null, null, null, null);
            // ToArray reads the whole cursor here, so row errors surface inside Upgrade. The Where
            // filters below stay deferred, but they only re-scan this array.
            var statesOrExercises = GetHealthStatesOrExercises(deserializer, query).ToArray();

            var items = statesOrExercises.Where(r => r.Item1 == HealthStateType).Select(r => r.Item2 as HealthEvent);
            var exercises = statesOrExercises.Where(r => r.Item1 == ExerciseType).Select(r => r.Item2 as ExerciseModel);

            return new ItemStore
            {
                HealthItems = items,
                ExerciseItems = exercises,
            };
        }

        private static IEnumerable<Tuple<string, object>> GetHealthStatesOrExercises(Deserializer deserializer,
            ICursor cursor)
        {
            if (!cursor.MoveToFirst())
            {
                yield break;
            }

            do
            {
                var effect = cursor.GetInt(Effect);
                var type = cursor.GetString(Type);
                var timestamp = cursor.GetLong(Timestamp);
                var title = cursor.GetString(Title);

                var tex = deserializer.DeserializeEncryptedString(title);

                DateTimeWrapper dateTime = JavaUtil.Convert(deserializer.DeserializeCalendar(timestamp.ToJavaLong()));

                // A missing column or a failed decode stops the whole upgrade; the row is not
                // skipped.
                if (tex == null || effect == null || type == null || dateTime == null)
                {
                    throw new InfoForAnalyticException(
                        "healthStatesExercisesUpgradeFailure",
                        "Missing required field for Health States Exercises");
                }

                // Matching ignores case, so a stored value of health_state is accepted. The tuple
                // is tagged with the constant itself, so the exact comparison in Upgrade still
                // finds it.
                if (HealthStateType.Equals(type, StringComparison.InvariantCultureIgnoreCase))
                {
                    var value = new HealthEvent
                    {
                        Title = tex,
                        Effect = effect.Value,
                        Created = dateTime,
                    };
                    yield return Tuple.Create(HealthStateType, (object)value);
                }
                else if (ExerciseType.Equals(type, StringComparison.InvariantCultureIgnoreCase))
                {
                    var value = new ExerciseModel
                    {
                        Title = tex,
                        Effect = effect.Value,
                        Created = dateTime,
                    };
                    yield return Tuple.Create(ExerciseType, (object)value);
                }
                else
                {
                    // Any other type value is treated as corrupt data.
                    throw new InfoForAnalyticException(
                        "healthStatesExercisesUpgradeFailure", "Unknown Health State Type");
                }
            } while (cursor.MoveToNext());
        }

        /// <summary>
        /// Plain holder for the two converted collections; either one is empty when the table has
        /// no rows of that kind.
        /// </summary>
        public class ItemStore
        {
            public IEnumerable<ExerciseModel> ExerciseItems { get; set; }
            public IEnumerable<HealthEvent> HealthItems { get; set; }
        }
    }
}
