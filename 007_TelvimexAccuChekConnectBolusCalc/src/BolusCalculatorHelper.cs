/*
 * Serializes bolus calculator advice inputs and outputs into signed byte sequences, derives a
 * 16-bit CRC over those bytes, formats stored CRCs as hex, and compares two records field by
 * field. The CRC extensions pass ToByteArray's result to a fresh Crc16, so the serialization order
 * fixes the checksum. The comparison methods stop at the first differing field, log its name with
 * both values, and return false. Float fields match within PrecisionDelta, while integral and time
 * fields must match exactly.
 */
using System;
using System.Linq;
using Telvimex.AccuChekConnect.BolusCalculator.Utilities;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public static class BolusCalculatorHelper
    {
        /// <summary>
        /// Absolute tolerance for float field comparisons: 1.2345 and 1.2350 match (difference
        /// 0.0005), while 1.234 and 1.236 do not (difference 0.002).
        /// </summary>
        public const float PrecisionDelta = 0.001f;

        /// <summary>
        /// Builds a new Crc16 per call, so no CRC state carries over between records. The checksum
        /// covers only the bytes from ToByteArray, which leave out the record's own Crc field, so a
        /// stored CRC can be recomputed and compared without affecting itself.
        /// </summary>
        public static ushort CalculateCrc(this BolusCalculatorAdviceInput inputData)
        {
            var crc = new Crc16();

            return crc.CalculateCrc(inputData.ToByteArray());
        }

        /// <summary>
        /// Same scheme for outputs: the checksum depends only on the eleven fields serialized by
        /// the output ToByteArray, not on the stored Crc.
        /// </summary>
        public static ushort CalculateCrc(this BolusCalculatorAdviceOutput outputData)
        {
            var crc = new Crc16();

            return crc.CalculateCrc(outputData.ToByteArray());
        }

        /// <summary>
        /// Concatenates the bytes of 25 input fields in a fixed order, from the start date and time
        /// down to the bG targets, with Crc excluded. Reordering, adding or removing a field
        /// changes every CRC that CalculateCrc produces, so a CRC computed elsewhere over the same
        /// record only agrees if it uses this exact layout.
        /// </summary>
        public static sbyte[] ToByteArray(this BolusCalculatorAdviceInput inputData)
        {
            return ByteConverter.GetBytes(inputData.StartYear)
                .Concat(ByteConverter.GetBytes(inputData.StartMonth))
                .Concat(ByteConverter.GetBytes(inputData.StartDay))
                .Concat(ByteConverter.GetBytes(inputData.StartHours))
                .Concat(ByteConverter.GetBytes(inputData.StartMinutes))
                .Concat(ByteConverter.GetBytes(inputData.TestFlags))
                .Concat(ByteConverter.GetBytes(inputData.RecordContents))
                .Concat(ByteConverter.GetBytes(inputData.Concentration))
                .Concat(ByteConverter.GetBytes(inputData.CarbAmount))
                .Concat(ByteConverter.GetBytes(inputData.HealthPercentage))
                .Concat(ByteConverter.GetBytes(inputData.UserSelectedCorrectionBolus))
                .Concat(ByteConverter.GetBytes(inputData.UserSelectedMealBolus))
                .Concat(ByteConverter.GetBytes(inputData.ConfirmedCorrectionBolus))
                .Concat(ByteConverter.GetBytes(inputData.ConfirmedMealBolus))
                .Concat(ByteConverter.GetBytes(inputData.CurrentlyAllowedBG))
                .Concat(ByteConverter.GetBytes(inputData.CarbRatioInsulin))
                .Concat(ByteConverter.GetBytes(inputData.CarbRatioCarb))
                .Concat(ByteConverter.GetBytes(inputData.InsulinSensitivityInsulin))
                .Concat(ByteConverter.GetBytes(inputData.InsulinSensitivityBG))
                .Concat(ByteConverter.GetBytes(inputData.SnackLimit))
                .Concat(ByteConverter.GetBytes(inputData.MealRise))
                .Concat(ByteConverter.GetBytes(inputData.ActingTime))
                .Concat(ByteConverter.GetBytes(inputData.OffsetTime))
                .Concat(ByteConverter.GetBytes(inputData.BGLowerTarget))
                .Concat(ByteConverter.GetBytes(inputData.BGUpperTarget))
                .ToArray();
        }

        /// <summary>
        /// Serializes the eleven output fields in a fixed order beginning with RecordContents, with
        /// Crc excluded. This order, not the order IsEqualTo checks fields in, determines the CRC
        /// from CalculateCrc.
        /// </summary>
        public static sbyte[] ToByteArray(this BolusCalculatorAdviceOutput outputData)
        {
            return ByteConverter.GetBytes(outputData.RecordContents)
                .Concat(ByteConverter.GetBytes(outputData.RecommendedCorrectionBolus))
                .Concat(ByteConverter.GetBytes(outputData.RecommendedMealBolus))
                .Concat(ByteConverter.GetBytes(outputData.RecommendedTotalBolus))
                .Concat(ByteConverter.GetBytes(outputData.CarbSuggestion))
                .Concat(ByteConverter.GetBytes(outputData.CurrentTarget))
                .Concat(ByteConverter.GetBytes(outputData.CorrectionMealIncrease))
                .Concat(ByteConverter.GetBytes(outputData.CorrectionDeltaBG))
                .Concat(ByteConverter.GetBytes(outputData.CurrentlyAllowedBG))
                .Concat(ByteConverter.GetBytes(outputData.CurrentDeltaBG))
                .Concat(ByteConverter.GetBytes(outputData.MaxAllowedBG))
                .ToArray();
        }

        /// <summary>
        /// Reads the CRC already carried on an output record rather than computing one. It masks
        /// the CRC to its low 16 bits before formatting, so only the 16-bit checksum value is
        /// shown.
        /// </summary>
        public static string GetHexFormattedPassedCrc(BolusCalculatorAdviceOutput outputData)
        {
            return ByteConverter.GetFormattedString(outputData.Crc & 0xFFFF);
        }

        /// <summary>
        /// Formats the CRC stored on an input record, masked to 16 bits. It does not recompute
        /// anything, so CalculateCrc must be called separately to check that the stored value
        /// matches the fields.
        /// </summary>
        public static string GetHexFormattedCrc(BolusCalculatorAdviceInput inputData)
        {
            return ByteConverter.GetFormattedString(inputData.Crc & 0xFFFF);
        }

        /// <summary>
        /// Checks the CRC first unless ignoreCrc is set, then RecordContents exactly, then each
        /// float result within PrecisionDelta. The first mismatch is logged and ends the check, so
        /// at most one difference is reported per call. Passing ignoreCrc as true lets two outputs
        /// that differ only in their stored checksum compare equal.
        /// </summary>
        public static bool IsEqualTo(this BolusCalculatorAdviceOutput target,
            BolusCalculatorAdviceOutput other, bool ignoreCrc = false)
        {
            if (!ignoreCrc && target.Crc != other.Crc)
            {
                LogUnequalValues(target.Crc, other.Crc, "CRC");
                return false;
            }

            // RecordContents is compared with != and gets no float tolerance.
            if (target.RecordContents != other.RecordContents)
            {
                LogUnequalValues(target.RecordContents, other.RecordContents, "Record Contents");
                return false;
            }

            // Each float comparison from here on uses the absolute tolerance. A NaN on either side
            // never matches, because the absolute difference is then NaN and NaN <= delta is
            // false.
            if (!target.CarbSuggestion.IsEqualTo(other.CarbSuggestion, PrecisionDelta))
            {
                LogUnequalValues(target.CarbSuggestion, other.CarbSuggestion, "Carb Suggestion");
                return false;
            }

            if (!target.CorrectionDeltaBG.IsEqualTo(other.CorrectionDeltaBG, PrecisionDelta))
            {
                LogUnequalValues(target.CorrectionDeltaBG, other.CorrectionDeltaBG, "Correction Delta bG");
                return false;
            }

            if (!target.CorrectionMealIncrease.IsEqualTo(other.CorrectionMealIncrease, PrecisionDelta))
            {
                LogUnequalValues(target.CorrectionMealIncrease, other.CorrectionMealIncrease, "Correction Meal Increase");
                return false;
            }

            if (!target.CurrentDeltaBG.IsEqualTo(other.CurrentDeltaBG, PrecisionDelta))
            {
                LogUnequalValues(target.CurrentDeltaBG, other.CurrentDeltaBG, "Current Delta bG");
                return false;
            }

            if (!target.CurrentlyAllowedBG.IsEqualTo(other.CurrentlyAllowedBG, PrecisionDelta))
            {
                LogUnequalValues(target.CurrentlyAllowedBG, other.CurrentlyAllowedBG, "Currently Allowed bG");
                return false;
            }

            if (!target.CurrentTarget.IsEqualTo(other.CurrentTarget, PrecisionDelta))
            {
                LogUnequalValues(target.CurrentTarget, other.CurrentTarget, "Current Target");
                return false;
            }

            if (!target.MaxAllowedBG.IsEqualTo(other.MaxAllowedBG, PrecisionDelta))
            {
                LogUnequalValues(target.MaxAllowedBG, other.MaxAllowedBG, "Max Allowed bG");
                return false;
            }

            if (!target.RecommendedCorrectionBolus.IsEqualTo(other.RecommendedCorrectionBolus,
                PrecisionDelta))
            {
                LogUnequalValues(target.RecommendedCorrectionBolus, other.RecommendedCorrectionBolus,
                    "Recommended Correction Bolus");
                return false;
            }

            if (!target.RecommendedMealBolus.IsEqualTo(other.RecommendedMealBolus, PrecisionDelta))
            {
                LogUnequalValues(target.RecommendedMealBolus, other.RecommendedMealBolus, "Recommended Meal Bolus");
                return false;
            }

            if (!target.RecommendedTotalBolus.IsEqualTo(other.RecommendedTotalBolus, PrecisionDelta))
            {
                LogUnequalValues(target.RecommendedTotalBolus, other.RecommendedTotalBolus, "Recommended Total Bolus");
                return false;
            }

            // Reached only when every checked field matched.
            return true;
        }

        /// <summary>
        /// Compares all 25 serialized input fields and then the Crc, stopping at the first
        /// mismatch. Unlike the output overload, there is no option to skip the CRC, so inputs with
        /// equal fields but different stored CRCs are unequal. The check order differs from the
        /// ToByteArray order, which only decides which mismatch gets logged when several fields
        /// differ.
        /// </summary>
        public static bool IsEqualTo(this BolusCalculatorAdviceInput target, BolusCalculatorAdviceInput other)
        {
            // ActingTime and, further down, OffsetTime are compared with !=, so they must match
            // exactly with no tolerance.
            if (target.ActingTime != other.ActingTime)
            {
                LogUnequalValues(target.ActingTime, other.ActingTime, "Acting Time");
                return false;
            }

            if (!target.BGLowerTarget.IsEqualTo(other.BGLowerTarget, PrecisionDelta))
            {
                LogUnequalValues(target.BGLowerTarget, other.BGLowerTarget, "bG Lower Target");
                return false;
            }

            if (!target.BGUpperTarget.IsEqualTo(other.BGUpperTarget, PrecisionDelta))
            {
                LogUnequalValues(target.BGUpperTarget, other.BGUpperTarget, "bG Upper Target");
                return false;
            }

            if (!target.CarbAmount.IsEqualTo(other.CarbAmount, PrecisionDelta))
            {
                LogUnequalValues(target.CarbAmount, other.CarbAmount, "Carb Amount");
                return false;
            }

            if (!target.CarbRatioCarb.IsEqualTo(other.CarbRatioCarb, PrecisionDelta))
            {
                LogUnequalValues(target.CarbRatioCarb, other.CarbRatioCarb, "Carb Ratio Carb");
                return false;
            }

            if (!target.CarbRatioInsulin.IsEqualTo(other.CarbRatioInsulin, PrecisionDelta))
            {
                LogUnequalValues(target.CarbRatioInsulin, other.CarbRatioInsulin, "Carb Ratio Insulin");
                return false;
            }

            if (!target.Concentration.IsEqualTo(other.Concentration, PrecisionDelta))
            {
                LogUnequalValues(target.Concentration, other.Concentration, "Concentration");
                return false;
            }

            if (!target.ConfirmedCorrectionBolus.IsEqualTo(other.ConfirmedCorrectionBolus, PrecisionDelta))
            {
                LogUnequalValues(target.ConfirmedCorrectionBolus, other.ConfirmedCorrectionBolus,
                    "Confirmed Correction Bolus");
                return false;
            }

            if (!target.ConfirmedMealBolus.IsEqualTo(other.ConfirmedMealBolus, PrecisionDelta))
            {
                LogUnequalValues(target.ConfirmedMealBolus, other.ConfirmedMealBolus, "Confirmed Meal Bolus");
                return false;
            }

            if (!target.CurrentlyAllowedBG.IsEqualTo(other.CurrentlyAllowedBG, PrecisionDelta))
            {
                LogUnequalValues(target.CurrentlyAllowedBG, other.CurrentlyAllowedBG, "Currently Allowed bG");
                return false;
            }

            if (!target.HealthPercentage.IsEqualTo(other.HealthPercentage, PrecisionDelta))
            {
                LogUnequalValues(target.HealthPercentage, other.HealthPercentage, "Health Percentage");
                return false;
            }

            if (!target.InsulinSensitivityBG.IsEqualTo(other.InsulinSensitivityBG, PrecisionDelta))
            {
                LogUnequalValues(target.InsulinSensitivityBG, other.InsulinSensitivityBG, "Insulin Sensitivity bG");
                return false;
            }

            if (!target.MealRise.IsEqualTo(other.MealRise, PrecisionDelta))
            {
                LogUnequalValues(target.MealRise, other.MealRise, "Meal Rise");
                return false;
            }

            if (target.OffsetTime != other.OffsetTime)
            {
                LogUnequalValues(target.OffsetTime, other.OffsetTime, "Offset Time");
                return false;
            }

            // Integral fields such as RecordContents, the start date and time parts and TestFlags
            // are all compared exactly.
            if (target.RecordContents != other.RecordContents)
            {
                LogUnequalValues(target.RecordContents, other.RecordContents, "Record Contents");
                return false;
            }

            if (!target.SnackLimit.IsEqualTo(other.SnackLimit, PrecisionDelta))
            {
                LogUnequalValues(target.SnackLimit, other.SnackLimit, "Snack Limit");
                return false;
            }

            if (target.StartDay != other.StartDay)
            {
                LogUnequalValues(target.StartDay, other.StartDay, "Start Day");
                return false;
            }

            if (target.StartHours != other.StartHours)
            {
                LogUnequalValues(target.StartHours, other.StartHours, "Start Hours");
                return false;
            }

            if (target.StartMinutes != other.StartMinutes)
            {
                LogUnequalValues(target.StartMinutes, other.StartMinutes, "Start Minutes");
                return false;
            }

            if (target.StartMonth != other.StartMonth)
            {
                LogUnequalValues(target.StartMonth, other.StartMonth, "Start Month");
                return false;
            }

            if (target.StartYear != other.StartYear)
            {
                LogUnequalValues(target.StartYear, other.StartYear, "Start Year");
                return false;
            }

            if (target.TestFlags != other.TestFlags)
            {
                LogUnequalValues(target.TestFlags, other.TestFlags, "Test Flags");
                return false;
            }

            if (!target.UserSelectedCorrectionBolus.IsEqualTo(other.UserSelectedCorrectionBolus, PrecisionDelta))
            {
                LogUnequalValues(target.UserSelectedCorrectionBolus, other.UserSelectedCorrectionBolus,
                    "User Selected Correction Bolus");
                return false;
            }

            if (!target.UserSelectedMealBolus.IsEqualTo(other.UserSelectedMealBolus, PrecisionDelta))
            {
                LogUnequalValues(target.UserSelectedMealBolus, other.UserSelectedMealBolus,
                    "User Selected Meal Bolus");
                return false;
            }

            if (!target.InsulinSensitivityInsulin.IsEqualTo(other.InsulinSensitivityInsulin, PrecisionDelta))
            {
                LogUnequalValues(target.InsulinSensitivityInsulin, other.InsulinSensitivityInsulin,
                    "Insulin Sensitivity Insulin");
                return false;
            }

            // The CRC is checked last, so when a field also differs, that field's mismatch is the
            // one reported.
            if (target.Crc != other.Crc)
            {
                LogUnequalValues(target.Crc, other.Crc, "CRC");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses an absolute difference: 2.0005 against 2.0 gives 0.0005 &lt;= 0.001, so the two are
        /// equal. The test is symmetric and is not scaled by magnitude, so large values get the
        /// same fixed tolerance. Being private, this overload serves only the comparisons in this
        /// class.
        /// </summary>
        private static bool IsEqualTo(this float source, float other, float delta)
        {
            return Math.Abs(source - other) <= delta;
        }

        /// <summary>
        /// Writes one log line tagged with this class's name, for example "Carb Amount values don't
        /// match =&gt; 30 != 25", with each value rendered by its default string conversion.
        /// </summary>
        private static void LogUnequalValues(object value1, object value2, string name)
        {
            Logger.Log(typeof(BolusCalculatorHelper).Name,
                String.Format("{0} values don't match => {1} != {2}", name, value1, value2));
        }
    }
}
