/*
 * Converts every row of the entries table in an older SQLite database into a LogBookEntry, paired
 * with the row's nullable dayId. Upgrade queries the whole table and passes the cursor to
 * GetEntries, which is an iterator, so the work happens one row at a time as the caller
 * enumerates. For each row the code first reads raw column values by name through the CursorUtil
 * extensions and passes them through the supplied deserializer. It then maps the resulting Java
 * objects onto the entry through callback helpers. Count reports the table's row count with a
 * separate query.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Database;
using Android.Database.Sqlite;
using Java.Lang;
using Java.Util;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Double = Java.Lang.Double;
using SysConv = System.Convert;
using Exercise = Telvimex.AccuChekConnect.Core.DomainModel.Exercise;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class EntriesUpgrader
    {
        public const string Table = "entries";
        const string Id = "_id";
        const string Uuid = "uuid";
        const string Bg = "bG";
        const string BgEvent = "bgevent";
        const string Calories = "calories";
        const string Carbs = "carbs";
        const string MealSize = "mealsize";
        const string EnergyLevel = "energylevel";
        const string Timestamp = "timestamp";
        const string DayId = "dayId";
        const string Weight = "weight";
        const string Exercise = "exercise";
        const string Intensity = "intensity";
        const string Duration = "duration";
        const string BloodPressureSystolic = "bloodpressuresystolic";
        const string BloodPressureDiastolic = "bloodpressurediastolic";
        const string TimezoneId = "timezoneid";
        const string InsulinDose = "insulindose";
        const string InsulinId = "insulinid";
        const string InsulinSlot = "insulinslot";
        const string FromMeter = "frommeter";
        const string Verified = "verified";
        const string Eligible = "eligible";
        const string ValidForRecommendation = "validforrecommendation";

        /// <summary>
        /// Unlike the store in DayUpgrader, the day id here is nullable, so an entry row without a
        /// dayId is still yielded and BlueNileDayId is left null.
        /// </summary>
        public class ItemStore
        {
            public LogBookEntry Entry { get; set; }
            public int? BlueNileDayId { get; set; }
        }

        public static IEnumerable<ItemStore> Upgrade(
            Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer,
            IDisplayUnits displayUnits,
            SQLiteDatabase database, IMeterReadingRepository meterReadings)
        {
            // There is no column list, selection or ordering, so the query returns all rows and
            // all columns in whatever order SQLite gives them.
            var cursor = database.Query(Table, null, null, null, null, null, null);
            var entries = GetEntries(deserializer, displayUnits, cursor, meterReadings);

            return entries;
        }

        private static IEnumerable<ItemStore> GetEntries(
            Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer,
            IDisplayUnits displayUnits,
            ICursor cursor,
            IMeterReadingRepository meterReadings)
        {
            // An empty table gives an empty sequence. The cursor moves forward only as items are
            // requested.
            if (!cursor.MoveToFirst()) yield break;
            do
            {
                #region obtain values from cursor
                // Each read looks up the column by name, so a column that is not in the old schema
                // gives null rather than an exception. GetInt also gives null when the stored
                // value is NULL.
                var dayId = cursor.GetInt(DayId);
                var id = cursor.GetInt(Id);
                var uuid = cursor.GetString(Uuid);
                var bgCiphertext = cursor.GetString(Bg);
                var bgEventCiphertext = cursor.GetString(BgEvent);
                var caloriesCiphertext = cursor.GetString(Calories);
                var carbsCiphertext = cursor.GetString(Carbs);
                var mealSizeCiphertext = cursor.GetString(MealSize);
                var energyLevelCiphertext = cursor.GetString(EnergyLevel);
                var timestamp = cursor.GetLong(Timestamp);
                var weightCiphertext = cursor.GetString(Weight);
                var exerciseCiphertext = cursor.GetString(Exercise);
                var intensityCiphertext = cursor.GetString(Intensity);
                var durationCiphertext = cursor.GetString(Duration);
                var bloodPressureSystolicCiphertext = cursor.GetString(BloodPressureSystolic);
                var bloodPressureDiastolicCiphertext = cursor.GetString(BloodPressureDiastolic);
                var timezoneCiphertext = cursor.GetString(TimezoneId);
                var insulinDoseCiphertext = cursor.GetString(InsulinDose);
                var insulinIdCiphertext = cursor.GetString(InsulinId);
                var insulinSlotCiphertext = cursor.GetString(InsulinSlot);
                var verifiedCiphertext = cursor.GetString(Verified);
                var eligibleCiphertext = cursor.GetString(Eligible);
                var validForRecommendationCiphertext = cursor.GetString(ValidForRecommendation);
                #endregion

                #region deserialize BlueNile to java objects
                // Most columns go through an Encrypted deserializer call. The insulinid and
                // insulinslot columns and the three flag columns use the plain DeserializeInt and
                // DeserializeBoolean calls instead, and the timestamp is handed to
                // DeserializeCalendar as a number.
                var bg = deserializer.DeserializeEncryptedDouble(bgCiphertext);
                var bgEvent = deserializer.DeserializeEncryptedBgEventType(bgEventCiphertext);
                var caloriesJava = deserializer.DeserializeEncryptedInt(caloriesCiphertext);
                var carbsJava = deserializer.DeserializeEncryptedInt(carbsCiphertext);
                var mealSize = deserializer.DeserializeEncryptedMealSize(mealSizeCiphertext);
                var energyLevelJava = deserializer.DeserializeEncryptedInt(energyLevelCiphertext);
                var timestampJava = deserializer.DeserializeCalendar(timestamp.ToJavaLong());
                var weight = deserializer.DeserializeEncryptedDouble(weightCiphertext);
                var exerciseJava = deserializer.DeserializeEncryptedString(exerciseCiphertext);
                var intensity = deserializer.DeserializeEncryptedIntensity(intensityCiphertext);
                var duration = deserializer.DeserializeEncryptedInt(durationCiphertext);
                var bloodPressureSystolic = deserializer.DeserializeEncryptedDouble(bloodPressureSystolicCiphertext);
                var bloodPressureDiastolic = deserializer.DeserializeEncryptedDouble(bloodPressureDiastolicCiphertext);
                var timeZoneJava = deserializer.DeserializeEncryptedTimeZone(timezoneCiphertext);
                var insulinDoseJava = deserializer.DeserializeEncryptedDouble(insulinDoseCiphertext);
                var insulinId = deserializer.DeserializeInt(insulinIdCiphertext);
                var insulinSlot = deserializer.DeserializeInt(insulinSlotCiphertext);
                var verified = deserializer.DeserializeBoolean(verifiedCiphertext);
                var eligible = deserializer.DeserializeBoolean(eligibleCiphertext);
                var validForRecommendation = deserializer.DeserializeBoolean(validForRecommendationCiphertext);
                #endregion

                // displayUnits is only passed to the entry here. The values set below are built in
                // fixed units whatever the display setting: glucose in mg/dL, carbs in grams,
                // weight in kilograms and blood pressure in mmHg.
                var entry = new LogBookEntry(displayUnits);
                entry.Uuid = uuid;

                #region convert java objects to domain model objects
                // Each field is set only from inside its callback, so a field whose callback does
                // not run keeps the default that LogBookEntry gives it.
                bg.IfObjectFromBlueNile(javaBg =>
                {
                    entry.BgValue.DomainValue = new Core.DomainModel.Bg(javaBg.ConvertDecimal(), BloodGlucoseUnit.MilligramsPerDeciliter);
                });
                bgEvent.IfObjectFromBlueNile(javaEvent =>
                {
                    entry.BgEventValue = javaEvent.Convert();
                });


                // Calories, carbs and meal size are gathered into locals first instead of being
                // set on the entry, so the one-meal rule can be checked before Meal is assigned.
                Calorie calories = null;
                caloriesJava.IfObjectFromBlueNile(cals =>
                {
                    calories = new Calorie((decimal)cals.Convert());
                });
                Carb carbs = null;
                carbsJava.IfObjectFromBlueNile(carbs2 =>
                {
                    carbs = new Carb((decimal)carbs2.Convert(), CarbUnit.Grams);
                });
                Core.DomainModel.MealSize? mealSizeValue = null;
                mealSize.IfObjectFromBlueNile(m =>
                {
                    mealSizeValue = m.Convert();
                });
                // Counts how many of the three meal forms were found. For example, a row with both
                // calories and carbs gives 2 and the row fails, while a row with none of them
                // gives 0 and Meal is left unset.
                var meals = new[] { calories != null, carbs != null, mealSizeValue != null }.Where(b => b).Count();
                if (meals > 1)
                {
                    throw new InfoForAnalyticException("entriesUpgradeFailure", "There can be only one meal type per LogBookEntry");
                }
                // At most one of the three can be set at this point, so the else-if order simply
                // picks whichever one is present.
                if (calories != null)
                {
                    entry.Meal = Meal.WithCalorieAmount(calories);
                }
                else if (carbs != null)
                {
                    entry.Meal = Meal.WithCarbAmount(carbs);
                }
                else if (mealSizeValue != null)
                {
                    entry.Meal = Meal.WithSize(mealSizeValue.Value);
                }

                energyLevelJava.IfObjectFromBlueNile(level =>
                {
                    entry.EnergyLevelType = level.ConvertEnergyLevel();
                });

                timestampJava.IfObjectFromBlueNile(cal =>
                {
                    entry.Timestamp = cal.Convert();
                });

                weight.IfObjectFromBlueNile(w =>
                {
                    entry.Weight = new Core.DomainModel.Weight(w.ConvertDecimal(), WeightUnit.Kg);
                });

                // An exercise is built only from inside the title callback, so a duration or
                // intensity stored without a title is dropped. A missing duration stays null.
                exerciseJava.IfStringFromBlueNile(exerciseTitle =>
                {
                    int? duration2 = null;
                    duration.IfObjectFromBlueNile(d =>
                    {
                        duration2 = d.Convert();
                    });
                    // Intensity falls back to NONE instead of null when absent.
                    var intensity2 = Core.DomainModel.Exercise.IntensityType.NONE;
                    intensity.IfObjectFromBlueNile(i =>
                    {
                        intensity2 = i.Convert();
                    });
                    // The Created time of the exercise type is fixed to DateTimeWrapper.LocalEpoch
                    // rather than taken from the entry's timestamp.
                    entry.Exercise = new Core.DomainModel.Exercise
                    {
                        Type = new ExerciseType
                        {
                            Created = DateTimeWrapper.LocalEpoch,
                            Title = exerciseTitle
                        },
                        Duration = duration2,
                        Intensity = intensity2
                    };
                });

                // Blood pressure is set only when both nested callbacks run, so a row with a
                // systolic value but no diastolic value gets no BloodPressure.
                bloodPressureSystolic.IfObjectFromBlueNile(systolic =>
                {
                    bloodPressureDiastolic.IfObjectFromBlueNile(diastolic =>
                    {
                        entry.BloodPressure = new BloodPressure
                        {
                            Systolic = new Bp(systolic.ConvertDecimal(), BloodPressureUnit.Mmhg),
                            Diastolic = new Bp(diastolic.ConvertDecimal(), BloodPressureUnit.Mmhg)
                        };
                    });
                });
                
                timeZoneJava.IfObjectFromBlueNile(tz =>
                {
                    entry.TimeZone = tz.Convert();
                });

                // Insulin depends on the insulin id alone; the dose and the slot are optional and
                // may reach InsulinDose as null.
                insulinId.IfObjectFromBlueNile(insulinId0 =>
                {
                    decimal? insulinDose = null;
                    insulinDoseJava.IfObjectFromBlueNile(dose =>
                    {
                        insulinDose = dose.ConvertDecimal();
                    });
                    InsulinSlotType? slotType = null;
                    insulinSlot.IfObjectFromBlueNile(slot =>
                    {
                        slotType = slot.ConvertInsulinSlotType();
                    });
                    // The deserialized id goes through Convert and then ConvertInsulinValue to
                    // become the insulin type.
                    var insulinType = insulinId0.Convert().ConvertInsulinValue();
                    // so what if there's no insulin ID? Then it's not an insulin entry. So do nothing.
                    entry.Insulin = new Core.DomainModel.InsulinDose(insulinType, insulinDose, slotType);
                });

                verified.IfObjectFromBlueNile(v =>
                {
                    entry.Verified = v.Convert();
                });
                eligible.IfObjectFromBlueNile(e =>
                {
                    entry.AdvisorEligible = e.Convert();
                });
                validForRecommendation.IfObjectFromBlueNile(r =>
                {
                    entry.ValidForRecommendation = r.Convert();
                });
                #endregion

                // The id check comes after all deserialization and mapping, so a row without an
                // _id is fully processed before the exception ends the enumeration. Entries
                // already yielded stay with the caller.
                if (!id.HasValue) throw new InfoForAnalyticException("entriesUpgradeFailure", "LogBookEntry does not have an ID");
                entry.Id = id.Value;

                yield return new ItemStore()
                {
                    Entry = entry,
                    BlueNileDayId = dayId
                };
            } while (cursor.MoveToNext());
        }

        /// <summary>
        /// Counts every row of the same table that Upgrade reads, with no filter.
        /// System.Convert.ToInt32 throws OverflowException if the long count is greater than
        /// int.MaxValue.
        /// </summary>
        public static int Count(SQLiteDatabase database)
        {
            return SysConv.ToInt32(DatabaseUtils.QueryNumEntries(database, Table));
        }
    }
}
