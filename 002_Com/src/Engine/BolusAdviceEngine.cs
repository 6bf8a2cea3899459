using System;
using System.Collections.Generic;
using System.Linq;

namespace Com.Telvimex.Reusable.Application.Engine
{
    /// <summary>
    /// The bolus advice engine behind BolusCalculatorJNI1 and BolusCalculatorJNI2. It keeps the
    /// history records and the current record it is given (each checked against its CRC) and
    /// computes from them, in mg/dL, grams, units of insulin and minutes:
    /// <list type="bullet">
    /// <item>current target: the middle of the record's target range;</item>
    /// <item>correction delta bG: the drop still to come from the correction insulin of active
    /// history records, (insulin × sensitivity bG / sensitivity insulin) × remaining fraction, where
    /// the fraction is 1 up to the offset time and falls linearly to 0 at the acting time;</item>
    /// <item>correction meal increase: the largest meal rise still allowed after an earlier meal
    /// (carbs above the snack limit), the meal rise × the same remaining fraction;</item>
    /// <item>currently allowed bG: target + meal increase + the drop still to come; max allowed bG
    /// adds the meal rise of the current record's meal;</item>
    /// <item>correction bolus: the bG difference it covers (current delta bG) × sensitivity insulin
    /// / sensitivity bG, where the difference is bG − allowed above the allowed bG, 0 between target
    /// and allowed, and expected bG − target (negative) below the target;</item>
    /// <item>meal bolus: carbs × carb ratio insulin / carb ratio carbs; the health percentage
    /// scales the meal bolus and a positive correction by (100 + percentage) / 100; total = both,
    /// not below 0. The caller rounds to its bolus increment;</item>
    /// <item>carb suggestion: the carbs whose insulin equals the deficit below target, less the
    /// carbs already in the record.</item>
    /// </list>
    /// No insulin is advised for a reading flagged low or in the hypo range, and no correction for
    /// one flagged high. Each call answers a status code (0: none; see the codes below).
    /// </summary>
    internal sealed class BolusAdviceEngine
    {
        internal const short NoError = 0x0000;
        internal const short SwError = 0x0001;
        internal const short DivByZeroCarbSuggestion = 0x0002;
        internal const short DivByZeroCorrectionBolus = 0x0003;
        internal const short DivByZeroMealBolus = 0x0004;
        internal const short DivByZeroInsulinHistory = 0x0006;
        internal const short InvalidRecordTypeTotalBolus = 0x0007;
        internal const short InvalidRecordTypeCarbSuggestion = 0x0008;
        internal const short CorruptInputRecordSetAdviceRecord = 0x000A;
        internal const short CorruptInputRecordTotalBolus = 0x000C;
        internal const short CorruptInputRecordCarbSuggestion = 0x000D;
        internal const short CorruptHistoryRecordSetHistoryRecord = 0x000E;
        internal const short CorruptHistoryRecordCorrectionDeltaBg = 0x000F;
        internal const short HistoryRecordOverflow = 0x0010;
        internal const short InvalidInputData = 0x0013;
        internal const short CorruptRecordCompareDate = 0x0016;
        internal const short CurrentRecordOlderThanHistoryRecord = 0x0017;

        /// <summary>Most history records the engine keeps.</summary>
        internal const int MaxHistoryRecords = 150;

        private readonly List<AdviceInputRecord> _history = new List<AdviceInputRecord>();
        private AdviceInputRecord _current;

        internal void ResetHistoryRecords()
        {
            _history.Clear();
        }

        internal void ResetCurrentRecord()
        {
            _current = null;
        }

        internal short SetHistoryRecord(AdviceInputRecord record)
        {
            if (record == null)
            {
                return SwError;
            }
            if (record.GetCalculatedCrc() != record.GetCrc())
            {
                return CorruptHistoryRecordSetHistoryRecord;
            }
            if (_history.Count >= MaxHistoryRecords)
            {
                return HistoryRecordOverflow;
            }
            _history.Add(new AdviceInputRecord(record));
            return NoError;
        }

        internal short SetCurrentRecord(AdviceInputRecord record)
        {
            if (record == null)
            {
                return SwError;
            }
            if (record.GetCalculatedCrc() != record.GetCrc())
            {
                return CorruptInputRecordSetAdviceRecord;
            }
            _current = new AdviceInputRecord(record);
            return NoError;
        }

        internal short ComputeRecommendedTotalBolus(AdviceOutputRecord output)
        {
            return Compute(output, false);
        }

        internal short ComputeCarbohydrateSuggestion(AdviceOutputRecord output)
        {
            return Compute(output, true);
        }

        private short Compute(AdviceOutputRecord output, bool carbSuggestion)
        {
            if (output == null)
            {
                return SwError;
            }
            output.Init();
            var advice = new Advice();
            short status = _current == null ? SwError : Advise(_current, carbSuggestion, advice);
            if (status == NoError)
            {
                advice.WriteTo(output);
            }
            output.SetCrc(output.GetCalculatedCrc());
            return status;
        }

        private short Advise(AdviceInputRecord current, bool carbSuggestion, Advice advice)
        {
            if (current.GetCalculatedCrc() != current.GetCrc())
            {
                return carbSuggestion ? CorruptInputRecordCarbSuggestion : CorruptInputRecordTotalBolus;
            }

            bool hasBg = current.Has(AdviceInputRecord.RecordContentsConcentration);
            bool hasCarbs = current.Has(AdviceInputRecord.RecordContentsCarbAmount);
            // A total bolus for a record with neither bG nor carbs still answers the active insulin
            // (the home screen asks so); only a carb suggestion needs a bG.
            if (carbSuggestion && !hasBg)
            {
                return InvalidRecordTypeCarbSuggestion;
            }

            float sensitivityBg = current.GetInsulinSensitivitybG();
            float sensitivityInsulin = current.GetInsulinSensitivityInsulin();
            float ratioInsulin = current.GetCarbRatioInsulin();
            float ratioCarbs = current.GetCarbRatioCarb();
            if (carbSuggestion && (sensitivityBg == 0 || ratioInsulin == 0))
            {
                return DivByZeroCarbSuggestion;
            }
            if (hasBg && sensitivityBg == 0)
            {
                return DivByZeroCorrectionBolus;
            }
            if (hasCarbs && ratioCarbs == 0)
            {
                return DivByZeroMealBolus;
            }
            if (!IsValid(current))
            {
                return InvalidInputData;
            }
            DateTime? now = current.StartTime;
            if (now == null)
            {
                return CorruptRecordCompareDate;
            }

            // What earlier records still do: the drop their correction insulin will still bring,
            // and the meal rise still allowed after their meals.
            float correctionDeltaBg = 0;
            float mealIncrease = 0;
            foreach (var record in _history)
            {
                if (record.GetCalculatedCrc() != record.GetCrc())
                {
                    return CorruptHistoryRecordCorrectionDeltaBg;
                }
                DateTime? then = record.StartTime;
                if (then == null)
                {
                    return CorruptRecordCompareDate;
                }
                double age = (now.Value - then.Value).TotalMinutes;
                if (age < 0)
                {
                    return CurrentRecordOlderThanHistoryRecord;
                }
                float remaining = RemainingFraction(age, record.GetActingTime(), record.GetOffsetTime());
                if (remaining <= 0)
                {
                    continue;
                }
                // Confirmed amounts, where the record has any, stand for what was injected.
                bool confirmed = record.GetConfirmedCorrectionBolus() != 0 || record.GetConfirmedMealBolus() != 0;
                float correctionInsulin = confirmed ? record.GetConfirmedCorrectionBolus() : record.GetUserSelectedCorrectionBolus();
                if (correctionInsulin > 0)
                {
                    if (record.GetInsulinSensitivityInsulin() == 0)
                    {
                        return DivByZeroInsulinHistory;
                    }
                    correctionDeltaBg -= correctionInsulin * record.GetInsulinSensitivitybG() / record.GetInsulinSensitivityInsulin() * remaining;
                }
                if (IsMeal(record))
                {
                    mealIncrease = Math.Max(mealIncrease, record.GetMealRise() * remaining);
                }
            }

            float target = (current.GetbGLowerTarget() + current.GetbGUpperTarget()) / 2;
            float allowed = target + mealIncrease - correctionDeltaBg;
            advice.CurrentTarget = target;
            advice.CorrectionDeltaBg = correctionDeltaBg;
            advice.CorrectionMealIncrease = mealIncrease;
            advice.CurrentlyAllowedBg = allowed;
            advice.MaxAllowedBg = allowed + (IsMeal(current) ? current.GetMealRise() : 0);
            advice.Contents |= AdviceOutputRecord.RecordContentsCurrentTarget | AdviceOutputRecord.RecordContentsCurrentlyAllowedBg
                | AdviceOutputRecord.RecordContentsMaxAllowedBg;
            if (correctionDeltaBg != 0)
            {
                advice.Contents |= AdviceOutputRecord.RecordContentsCorrectionDeltaBg;
            }
            if (mealIncrease != 0)
            {
                advice.Contents |= AdviceOutputRecord.RecordContentsCorrectionMealIncrease;
            }

            bool low = current.IsFlagged(AdviceInputRecord.TestFlagMetersRangeLo) || current.IsFlagged(AdviceInputRecord.TestFlagHypoRange);
            bool high = current.IsFlagged(AdviceInputRecord.TestFlagMetersRangeHi);
            float insulinPerBg = sensitivityInsulin / sensitivityBg;
            float carbs = hasCarbs ? current.GetCarbAmount() : 0;

            if (carbSuggestion)
            {
                // The carbs whose insulin would cover the bG still missing to reach the target.
                float deficit = target - (current.GetConcentration() + correctionDeltaBg);
                float suggestion = deficit * insulinPerBg * ratioCarbs / ratioInsulin - carbs;
                if (suggestion > 0)
                {
                    advice.CarbSuggestion = suggestion;
                    advice.Contents |= AdviceOutputRecord.RecordContentsCarbSuggestion;
                }
                return NoError;
            }

            if (low)
            {
                // No insulin for a low reading.
                return NoError;
            }

            float health = current.Has(AdviceInputRecord.RecordContentsHealthPercentage) ? (100 + current.GetHealthPercentage()) / 100 : 1;
            float correction = 0;
            if (hasBg && !high)
            {
                float bg = current.GetConcentration();
                float expected = bg + correctionDeltaBg;
                float delta = bg > allowed ? bg - allowed : expected < target ? expected - target : 0;
                correction = delta * insulinPerBg;
                if (correction > 0)
                {
                    correction *= health;
                }
                advice.CurrentDeltaBg = delta;
                advice.CorrectionBolus = correction;
                advice.Contents |= AdviceOutputRecord.RecordContentsRecommendedCorrectionBolus | AdviceOutputRecord.RecordContentsCurrentDeltaBg;
            }
            float meal = 0;
            if (hasCarbs)
            {
                meal = carbs * ratioInsulin / ratioCarbs * health;
                advice.MealBolus = meal;
                advice.Contents |= AdviceOutputRecord.RecordContentsRecommendedMealBolus;
            }
            if ((advice.Contents & (AdviceOutputRecord.RecordContentsRecommendedCorrectionBolus | AdviceOutputRecord.RecordContentsRecommendedMealBolus)) != 0)
            {
                advice.TotalBolus = Math.Max(0, correction + meal);
                advice.Contents |= AdviceOutputRecord.RecordContentsRecommendedTotalBolus;
            }
            return NoError;
        }

        /// <summary>
        /// The share of a record's effect still to come at the given age: 1 up to the offset time,
        /// then falling linearly to 0 at the acting time.
        /// </summary>
        private static float RemainingFraction(double age, short actingTime, short offsetTime)
        {
            if (age >= actingTime)
            {
                return 0;
            }
            if (age <= offsetTime)
            {
                return 1;
            }
            return (float)((actingTime - age) / (actingTime - offsetTime));
        }

        /// <summary>A meal, as against a snack: carbs above the snack limit.</summary>
        private static bool IsMeal(AdviceInputRecord record)
        {
            return record.Has(AdviceInputRecord.RecordContentsCarbAmount) && record.GetCarbAmount() > record.GetSnackLimit();
        }

        /// <summary>
        /// The engine's input limits (mg/dL, grams, units, minutes); a reading flagged high or low
        /// may lie outside the meter range.
        /// </summary>
        private static bool IsValid(AdviceInputRecord record)
        {
            bool flagged = record.IsFlagged(AdviceInputRecord.TestFlagMetersRangeHi) || record.IsFlagged(AdviceInputRecord.TestFlagMetersRangeLo);
            float lower = record.GetbGLowerTarget();
            float upper = record.GetbGUpperTarget();
            return (!record.Has(AdviceInputRecord.RecordContentsConcentration) || flagged || InRange(record.GetConcentration(), 10, 600))
                   && (!record.Has(AdviceInputRecord.RecordContentsCarbAmount) || InRange(record.GetCarbAmount(), 0, 240))
                   && (!record.Has(AdviceInputRecord.RecordContentsHealthPercentage) || InRange(record.GetHealthPercentage(), -99, 99))
                   && InRange(record.GetCarbRatioInsulin(), 0.1f, 50) && InRange(record.GetCarbRatioCarb(), 1, 240)
                   && InRange(record.GetInsulinSensitivityInsulin(), 0.1f, 50) && InRange(record.GetInsulinSensitivitybG(), 1, 999)
                   && InRange(lower, 10, 600) && InRange(upper, lower, 600)
                   && InRange(record.GetMealRise(), 0, 300) && InRange(record.GetSnackLimit(), 0, 240)
                   && InRange(record.GetActingTime(), 1, 1440) && InRange(record.GetOffsetTime(), 0, record.GetActingTime());
        }

        private static bool InRange(float value, float min, float max)
        {
            return value >= min && value <= max;
        }

        /// <summary>The values one computation gives, written to the output record at its end.</summary>
        private sealed class Advice
        {
            internal short Contents;
            internal float CorrectionBolus;
            internal float MealBolus;
            internal float TotalBolus;
            internal float CarbSuggestion;
            internal float CurrentTarget;
            internal float CorrectionMealIncrease;
            internal float CorrectionDeltaBg;
            internal float CurrentlyAllowedBg;
            internal float CurrentDeltaBg;
            internal float MaxAllowedBg;

            internal void WriteTo(AdviceOutputRecord output)
            {
                output.SetRecord_contents(Contents);
                output.SetRecommended_correction_bolus(CorrectionBolus);
                output.SetRecommended_meal_bolus(MealBolus);
                output.SetRecommended_total_bolus(TotalBolus);
                output.SetCarb_suggestion(CarbSuggestion);
                output.SetCurrent_target(CurrentTarget);
                output.SetCorrection_meal_increase(CorrectionMealIncrease);
                output.SetCorrection_delta_bG(CorrectionDeltaBg);
                output.SetCurrently_allowed_bG(CurrentlyAllowedBg);
                output.SetCurrent_delta_bG(CurrentDeltaBg);
                output.SetMax_allowed_bG(MaxAllowedBg);
            }
        }
    }
}
