/*
 * Reads the timeblocks SQLite table into TimeBlock objects, each holding a start time, a target
 * range, a carb ratio and an insulin sensitivity decrypted through the Deserializer. Upgrade
 * materializes every row from the GetTimeBlocks iterator, sorts the blocks by Id, requires the
 * lowest Id to be 1 and returns at most the first eight. Because of that eager read, every row is
 * read and every missing-id error is thrown inside Upgrade itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Upgrade;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class TimeBlockUpgrader
    {
        public const string Table = "timeblocks";
        private const string Id = "_id";
        /// <summary>
        /// This constant named Time hides the Core Time type inside the class, which is why the
        /// TimeBlock construction below spells out Telvimex.AccuChekConnect.Core.Time in full.
        /// </summary>
        private const string Time = "time";
        private const string UpperTargetRange = "targetrange_upper";
        private const string LowerTargetRange = "targetrange_lower";
        private const string CarbRatioUnits = "carbratio_units";
        private const string CarbRatioValue = "carbratio_value";
        private const string InsulinSensitivityUnits = "insulinsensitivity_units";
        private const string InsulinSensitivityValue = "insulinsensitivity_value";
        /// <summary>
        /// The Id the first block must have once the blocks are sorted in ascending order.
        /// </summary>
        private const int BlueNileFirstTimeblockId = 1;

        public static IEnumerable<TimeBlock> Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            ICursor timeblockCursor = database.Query(Table, null, null, null, null, null, null);
            // ToList runs the iterator to completion so the rows can be sorted and checked. An
            // exception from any row aborts the whole upgrade.
            var timeBlocks = GetTimeBlocks(deserializer, timeblockCursor).ToList();
            timeBlocks.Sort((a, b) => a.Id.CompareTo(b.Id));
            // An empty table passes and returns nothing. Ids 3, 1, 2 sort to 1, 2, 3 and pass. Ids
            // 2, 3 throw because the first is not 1. Gaps after the first Id are not checked.
            if (timeBlocks.Count >= 1 && timeBlocks[0].Id != BlueNileFirstTimeblockId)
            {
                throw new InfoForAnalyticException("timeBlockUpgradeFailure", "Inconsistent initial Timeblock Id.");
            }
            // Blocks beyond the eighth in Id order are dropped without error; with ids 1 to 10,
            // blocks 9 and 10 are discarded.
            return timeBlocks.Take(8);
        }

        private static IEnumerable<TimeBlock> GetTimeBlocks(Deserializer deserializer, ICursor cursor)
        {
            if (!cursor.MoveToFirst()) yield break;

            do
            {
                int? id = cursor.GetInt(Id);
                string time = cursor.GetString(Time);
                string upperTargetRange = cursor.GetString(UpperTargetRange);
                string lowerTargetRange = cursor.GetString(LowerTargetRange);
                string carbRatioUnits = cursor.GetString(CarbRatioUnits);
                string carbRatioValue = cursor.GetString(CarbRatioValue);
                string insulinSensitivityUnits = cursor.GetString(InsulinSensitivityUnits);
                string insulinSensitivityValue = cursor.GetString(InsulinSensitivityValue);

                Java.Lang.Integer timeObj = deserializer.DeserializeEncryptedInt(time);
                Java.Lang.Double upperTargetRangeObj = deserializer.DeserializeEncryptedDouble(upperTargetRange);
                Java.Lang.Double lowerTargetRangeObj = deserializer.DeserializeEncryptedDouble(lowerTargetRange);
                Java.Lang.Double carbRatioUnitsObj = deserializer.DeserializeEncryptedDouble(carbRatioUnits);
                Java.Lang.Double carbRatioValueObj = deserializer.DeserializeEncryptedDouble(carbRatioValue);
                Java.Lang.Double insulinSensitivityUnitsObj = deserializer.DeserializeEncryptedDouble(insulinSensitivityUnits);
                Java.Lang.Double insulinSensitivityValueObj = deserializer.DeserializeEncryptedDouble(insulinSensitivityValue);

                // As in the structured test reader, this check runs only after every column of the
                // row has been deserialized.
                if (!id.HasValue)
                {
                    throw new InfoForAnalyticException("timeBlockUpgradeFailure", "Timeblock missing Id encountered.");
                }

                // The constructor takes the lower target before the upper, the reverse of the read
                // order above. The time column holds minutes, so 480 becomes
                // Time.FromMinutes(480). Target and sensitivity values are taken as mmol/L and the
                // carb ratio value as grams.
                var timeBlock = new TimeBlock(
                    Telvimex.AccuChekConnect.Core.Time.FromMinutes(timeObj.Convert()),
                    new Bg(
                        lowerTargetRangeObj.ConvertDecimal(),
                        BloodGlucoseUnit.Mmoll),
                    new Bg(
                        upperTargetRangeObj.ConvertDecimal(),
                        BloodGlucoseUnit.Mmoll),
                    carbRatioUnitsObj.ConvertDecimal(),
                    new Carb(
                        carbRatioValueObj.ConvertDecimal(),
                        CarbUnit.Grams),
                    insulinSensitivityUnitsObj.ConvertDecimal(),
                    new Bg(
                        insulinSensitivityValueObj.ConvertDecimal(),
                        BloodGlucoseUnit.Mmoll)
                );
                // Id is set after construction and is the value Upgrade sorts on and checks
                // against the expected first Id.
                timeBlock.Id = id.Value;

                yield return timeBlock;
            } while (cursor.MoveToNext());
        }
    }
}
