/*
 * Exposes the native bolus-calculator bindings through .NET calculator interfaces. The two
 * concrete calculators differ only in which JNI binding they hand to the shared base class. The
 * base forwards each call and converts .NET records to JNI record objects through the RecordExt
 * extension methods. For compute calls, the output record is converted, passed to the native call,
 * then copied back, so the caller reads results from the object it passed in. Native result codes
 * are narrowed to ushort.
 */
using System;
using Com.Telvimex.Reusable.Application;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    /// <summary>
    /// Android specific implementation of <see cref="IPlatformBolusCalculator"/> using <see cref="BolusCalculatorJNI1"/>.
    /// </summary>
    public class PlatformBolusCalculator1 : BasePlatformBolusCalculator, IPlatformBolusCalculator1
    {
        /// <summary>
        /// Each instance creates its own JNI binding, which the base class disposes.
        /// </summary>
        public PlatformBolusCalculator1() : base(new BolusCalculatorJNI1())
        {
        }
    }

    public class PlatformBolusCalculator2 : BasePlatformBolusCalculator, IPlatformBolusCalculator2
    {
        public PlatformBolusCalculator2() : base(new BolusCalculatorJNI2())
        {
        }
    }

    /// <summary>
    /// Cross platform specific implementation of <see cref="IPlatformBolusCalculator"/> using <see cref="IBolusCalculatorJNI"/>.
    /// </summary>
    public abstract class BasePlatformBolusCalculator : IPlatformBolusCalculator
    {
        /// <summary>
        /// The native binding is owned by this instance; Dispose passes straight through to it.
        /// </summary>
        private readonly IBolusCalculatorJNI _bolusCalculatorJNI;

        protected BasePlatformBolusCalculator(IBolusCalculatorJNI bolusCalculatorJNI)
        {
            _bolusCalculatorJNI = bolusCalculatorJNI;
        }

        public void Dispose()
        {
            _bolusCalculatorJNI.Dispose();
        }

        public void ResetBolusAdviceHistoryRecords()
        {
            _bolusCalculatorJNI.ResetBolusAdviceHistoryRecords();
        }

        public void ResetBolusAdviceCurrentRecord()
        {
            _bolusCalculatorJNI.ResetBolusAdviceCurrentRecord();
        }

        /// <summary>
        /// The input record is converted on every call. The native result is cast to ushort, so in
        /// an unchecked context a result of -1 is returned as 65535.
        /// </summary>
        public UInt16 SetBolusAdviceHistoryRecords(BolusCalculatorAdviceInput advRecOrHistoryRecIn)
        {
            var jniIn = advRecOrHistoryRecIn.ToJNI();
            return (ushort)_bolusCalculatorJNI.SetBolusAdviceHistoryRecords(jniIn);
        }

        public UInt16 SetBolusAdviceCurrentRecord(BolusCalculatorAdviceInput advRecOrHistoryRecIn)
        {
            var jniIn = advRecOrHistoryRecIn.ToJNI();
            return (ushort)_bolusCalculatorJNI.SetBolusAdviceCurrentRecord(jniIn);
        }

        /// <summary>
        /// Order matters: the output record goes in, the native call fills jniOut, then CopyFromJNI
        /// overwrites outRecord. Copying before the native call would hand back the caller's old
        /// values.
        /// </summary>
        public UInt16 ComputeRecommendedTotalBolus(BolusCalculatorAdviceOutput outRecord)
        {
            var jniOut = outRecord.ToJNI();
            var result = (ushort)_bolusCalculatorJNI.ComputeRecommendedTotalBolus(jniOut);
            outRecord.CopyFromJNI(jniOut);
            return result;
        }

        /// <summary>
        /// Same round trip as the total-bolus call. The result code is returned only after
        /// outRecord has been refreshed.
        /// </summary>
        public UInt16 ComputeCarbohydrateSuggestion(BolusCalculatorAdviceOutput outRecord)
        {
            var jniOut = outRecord.ToJNI();
            var result = (ushort)_bolusCalculatorJNI.ComputeCarbohydrateSuggestion(jniOut);
            outRecord.CopyFromJNI(jniOut);
            return result;
        }
    }

    /// <summary>
    /// Translates between the .NET advice records and the JNI record types in both directions.
    /// </summary>
    internal static class RecordExt
    {
        /// <summary>
        /// The short and sbyte casts narrow silently in an unchecked context. For example, a
        /// StartHours of 200 would reach native code as -56.
        /// </summary>
        internal static AdvRec_Or_HistoryRec_IN ToJNI(this BolusCalculatorAdviceInput dotNetIn)
        {
            AdvRec_Or_HistoryRec_IN jniIn = new AdvRec_Or_HistoryRec_IN()
            {
                ActingTime = (short)dotNetIn.ActingTime,
                CarbAmount = dotNetIn.CarbAmount,
                CarbRatioCarb = dotNetIn.CarbRatioCarb,
                CarbRatioInsulin = dotNetIn.CarbRatioInsulin,
                Concentration = dotNetIn.Concentration,
                ConfirmedCorrectionBolus = dotNetIn.ConfirmedCorrectionBolus,
                ConfirmedMealBolus = dotNetIn.ConfirmedMealBolus,
                Crc = (short)dotNetIn.Crc,
                CurrentlyAllowedbG = dotNetIn.CurrentlyAllowedBG,
                HealthPercentage = dotNetIn.HealthPercentage,
                InsulinSensitivitybG = dotNetIn.InsulinSensitivityBG,
                InsulinSensitivityInsulin = dotNetIn.InsulinSensitivityInsulin,
                MealRise = dotNetIn.MealRise,
                OffsetTime = (short)dotNetIn.OffsetTime,
                RecordContents = (short)dotNetIn.RecordContents,
                SnackLimit = dotNetIn.SnackLimit,
                StartDay = (sbyte)dotNetIn.StartDay,
                StartHours = (sbyte)dotNetIn.StartHours,
                StartMinutes = (sbyte)dotNetIn.StartMinutes,
                StartMonth = (sbyte)dotNetIn.StartMonth,
                StartYear = (sbyte)dotNetIn.StartYear,
                TestFlags = (sbyte)dotNetIn.TestFlags,
                UserSelectedCorrectionBolus = dotNetIn.UserSelectedCorrectionBolus,
                UserSelectedMealBolus = dotNetIn.UserSelectedMealBolus
            };
            // The target bounds are set through setter methods after construction rather than in
            // the initializer.
            jniIn.SetbGLowerTarget(dotNetIn.BGLowerTarget);
            jniIn.SetbGUpperTarget(dotNetIn.BGUpperTarget);

            return jniIn;
        }

        internal static AdvRec_OUT ToJNI(this BolusCalculatorAdviceOutput dotNetOut)
        {
            // Only Crc fits in the initializer; the remaining output fields go through setters so
            // that existing values reach the native call.
            AdvRec_OUT jniOut = new AdvRec_OUT()
            {
                Crc = (short)dotNetOut.Crc
            };
            jniOut.SetCarb_suggestion(dotNetOut.CarbSuggestion);
            jniOut.SetCorrection_delta_bG(dotNetOut.CorrectionDeltaBG);
            jniOut.SetCorrection_meal_increase(dotNetOut.CorrectionMealIncrease);
            jniOut.SetCurrently_allowed_bG(dotNetOut.CurrentlyAllowedBG);
            jniOut.SetCurrent_delta_bG(dotNetOut.CurrentDeltaBG);
            jniOut.SetCurrent_target(dotNetOut.CurrentTarget);
            jniOut.SetMax_allowed_bG(dotNetOut.MaxAllowedBG);
            jniOut.SetRecommended_correction_bolus(dotNetOut.RecommendedCorrectionBolus);
            jniOut.SetRecommended_meal_bolus(dotNetOut.RecommendedMealBolus);
            jniOut.SetRecommended_total_bolus(dotNetOut.RecommendedTotalBolus);
            // RecordContents travels as a short and CopyFromJNI casts it back to ushort. For
            // example, 40000 becomes -25536 and returns as 40000.
            jniOut.SetRecord_contents((short)dotNetOut.RecordContents);
            return jniOut;
        }

        /// <summary>
        /// Every output field is overwritten, including Crc and RecordContents, so values the
        /// caller set before the call do not survive it.
        /// </summary>
        internal static void CopyFromJNI(this BolusCalculatorAdviceOutput target, AdvRec_OUT jniSource)
        {
            target.CarbSuggestion = jniSource.CarbSuggestion;
            target.CorrectionDeltaBG = jniSource.CorrectionDeltabG;
            target.CorrectionMealIncrease = jniSource.CorrectionMealIncrease;
            // The ushort cast reverses the short narrowing done in ToJNI.
            target.Crc = (ushort)jniSource.Crc;
            target.CurrentDeltaBG = jniSource.CurrentDeltabG;
            target.CurrentlyAllowedBG = jniSource.CurrentlyAllowedbG;
            target.CurrentTarget = jniSource.CurrentTarget;
            target.MaxAllowedBG = jniSource.MaxAllowedbG;
            target.RecommendedCorrectionBolus = jniSource.RecommendedCorrectionBolus;
            target.RecommendedMealBolus = jniSource.RecommendedMealBolus;
            target.RecommendedTotalBolus = jniSource.RecommendedTotalBolus;
            target.RecordContents = (ushort)jniSource.RecordContents;
        }
    }
}
