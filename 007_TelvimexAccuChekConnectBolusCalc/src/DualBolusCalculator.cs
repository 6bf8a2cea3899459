/*
 * Runs state-changing calls on two calculator instances one after the other and compares what they
 * produce, throwing BolusCalculatorCorruptException on any mismatch. Setters go through
 * ActOnAllCalcs, which builds fresh clones inside the lambda so each instance gets its own copy of
 * the inputs. Compute methods clone the output object, check that the clone equals the original,
 * run both calculators, then compare return codes and the filled-in outputs. ApplyRecommendation,
 * GetActiveInsulin and GetUpdatedHistoryRecords use only the first instance. Dispose must be
 * called to detach the event handler.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.BolusCalculator.Integrity;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    /// <summary>
    /// Helper class for BolusCalculator, this instantiates two instances of the bolus calculator, performs functions to both
    /// and asserts their integrity
    /// </summary>
    public sealed class DualBolusCalculator : IDualBolusCalculator, IDisposable
    {
        private readonly BolusCalculator1 _mBolusCalculator1;
        private readonly BolusCalculator2 _mBolusCalculator2;
        private static readonly Type Tag = typeof (DualBolusCalculator);

        /// <summary>
        /// Forwards only the first calculator's error messages; the second calculator's event is
        /// never subscribed.
        /// </summary>
        public event EventHandler<ErrorMessageEventArgs> ErrorMessage;


        public DualBolusCalculator(BolusCalculator1 bolusCalculator1, BolusCalculator2 bolusCalculator2)
        {
            _mBolusCalculator1 = bolusCalculator1;
            _mBolusCalculator2 = bolusCalculator2;
            // Subscribing here makes the instance reachable from calculator 1 until Dispose
            // removes the handler.
            _mBolusCalculator1.ErrorMessage += BolusCalculator1_ErrorMessage;
            Logger.Log(Tag, "Dual Bolus Calculator Initialized");
        }

        public void SetUnits(BloodGlucoseUnit bgUnit, CarbUnit carbUnit)
        {
            ActOnAllCalcs(c => c.SetUnits(bgUnit, carbUnit));
        }

        public void SetCurrentDateTime(long datetime)
        {
            ActOnAllCalcs(c => c.CurrentDateTime = datetime);
        }

        public void SetHypoValue(decimal hypo)
        {
            ActOnAllCalcs(c => c.Hypo = hypo);
        }

        public void SetBolusSettings(BolusSettings bs, List<TimeBlock> timeblocks)
        {
            // The lambda runs once per calculator, so each one gets its own BolusSettings and
            // list. The TimeBlock elements themselves are shared, because the list copy copies
            // references.
            ActOnAllCalcs(c => c.SetBolusSettings(CloneBolusSettings(bs), CloneTimeBlockList(timeblocks)));
        }

        public void SetAdvisorEnabledDisabledTimestamps(long? advisorLastEnabled, long? advisorLastDisabled)
        {
            ActOnAllCalcs(c => c.SetAdvisorEnabledDisabledTimestamps(advisorLastEnabled, advisorLastDisabled));
        }

        public BolusCalculatorAdviceInput GetCurrentRecord()
        {
            BolusCalculatorAdviceInput[] records =
                FuncOnAllCalcs(c => c.CurrentRecord);

            // Index 0 is calculator 1 and index 1 is calculator 2, following FuncOnAllCalcs.
            if (!BolusCalculatorHelper.IsEqualTo(records[0], records[1]))
            {
                throw new BolusCalculatorCorruptException("The current records do not match each other.");
            }
            // After the check, the value returned is read again from the first calculator.
            return _mBolusCalculator1.CurrentRecord;
        }

        public void ResetCalculator()
        {
            ActOnAllCalcs(c => c.ResetCalculator());
        }

        public ushort ComputeCarbohydrateSuggestion(BolusCalculatorAdviceOutput outputData)
        {
            // The caller's object goes to calculator 1 and the clone to calculator 2. The caller
            // therefore sees calculator 1's results, and the clone is dropped after the
            // comparison.
            BolusCalculatorAdviceOutput outputData2 = CloneAdvRecOut(outputData);
            // Guards against a copy constructor that leaves fields out, which would otherwise show
            // up later as a false mismatch.
            if (!BolusCalculatorHelper.IsEqualTo(outputData, outputData2, false))
            {
                throw new BolusCalculatorCorruptException("Could not properly duplicate data to push into computeCarbohydrateSuggestion.");
            }

            ushort ret = _mBolusCalculator1.ComputeCarbohydrateSuggestion(outputData);
            ushort ret2 = _mBolusCalculator2.ComputeCarbohydrateSuggestion(outputData2);
            if (ret != ret2)
            {
                throw new BolusCalculatorCorruptException(
                    "The return codes do not match each other from computeCarbohydrateSuggestion.");
            }
            // Both calculators fill their output objects, so these must still match afterwards,
            // not just the return codes.
            if (!BolusCalculatorHelper.IsEqualTo(outputData, outputData2, false))
            {
                throw new BolusCalculatorCorruptException(
                    "The AdvOut objects do not match each other from computeCarbohydrateSuggestion.");
            }
            return ret;
        }

        public ushort ComputeRecommendedTotalBolus(BolusCalculatorAdviceOutput outputData)
        {
            BolusCalculatorAdviceOutput outputData2 = CloneAdvRecOut(outputData);
            if (!BolusCalculatorHelper.IsEqualTo(outputData, outputData2, false))
            {
                throw new BolusCalculatorCorruptException("Could not properly duplicate data to push into computeRecommendedTotalBolus.");
            }

            // Same clone, run and compare sequence as ComputeCarbohydrateSuggestion.
            ushort ret = _mBolusCalculator1.ComputeRecommendedTotalBolus(outputData);
            ushort ret2 = _mBolusCalculator2.ComputeRecommendedTotalBolus(outputData2);
            if (ret != ret2)
            {
                throw new BolusCalculatorCorruptException("The return codes do not match each other from computeRecommendedTotalBolus.");
            }
            if (!BolusCalculatorHelper.IsEqualTo(outputData, outputData2, false))
            {
                throw new BolusCalculatorCorruptException(
                    "The AdvOut objects do not match each other from computeRecommendedTotalBolus.");
            }
            return ret;

        }

        public bool SetBolusAdviceCurrentRecord(LogBookEntry entry, RecommendationAction action,
            RecommendationSettings settings, EntryTime entryTime, bool meterFlagLO, bool meterFlagHI)
        {
            // The LogBookEntry is passed to both calculators uncloned, so they share that object;
            // the other reference arguments are cloned for each calculator.
            bool[] ret = FuncOnAllCalcs(
                c =>
                    c.SetBolusAdviceCurrentRecord(entry, CloneRecommendationAction(action),
                        CloneRecommendationSettings(settings), CloneEntryTime(entryTime), meterFlagLO, meterFlagHI));

            if (ret[0] != ret[1])
            {
                throw new BolusCalculatorCorruptException("The return codes do not match each other from setBolusAdviceCurrentRecord.");
            }
            return ret[0];
        }

        public bool SetHistoryRecords(IList<LogBookEntryWithRecommendation> entries)
        {
            // Each calculator gets its own list, but the entries in it are shared. A null input
            // becomes an empty list, as CloneLogBookEntryWithRecommendationList shows.
            bool[] ret = FuncOnAllCalcs(c => c.SetHistoryRecords(CloneLogBookEntryWithRecommendationList(entries)));

            if (ret[0] != ret[1])
            {
                throw new BolusCalculatorCorruptException("The return codes do not match each other from setHistoryRecords.");
            }
            return ret[0];
        }

        public void ApplyRecommendation(BolusCalculatorAdviceInput @in, BolusCalculatorAdviceOutput @out, float? actualInject,
            float? actualCarbs)
        {
            // Calculator 2 is not called, so only the first instance records the applied
            // recommendation.
            _mBolusCalculator1.ApplyRecommendation(@in, @out, actualInject, actualCarbs);
        }

        public float GetActiveInsulin(BolusCalculatorAdviceInput advIn, BolusCalculatorAdviceOutput advOut)
        {
            return _mBolusCalculator1.GetActiveInsulin(advIn, advOut);
        }

        public IList<LogBookEntryWithRecommendation>
            GetUpdatedHistoryRecords()
        {
            // Read from calculator 1 only, with no cross-check.
            return _mBolusCalculator1.GetUpdatedHistoryRecords();
        }

        public static BolusCalculatorAdviceInput CloneAdvRecIn(BolusCalculatorAdviceInput toCopy)
        {
            // Each Clone helper returns null for null input and otherwise uses the type's copy
            // constructor.
            return toCopy != null ? new BolusCalculatorAdviceInput(toCopy) : null;
        }

        public static BolusCalculatorAdviceOutput CloneAdvRecOut(BolusCalculatorAdviceOutput toCopy)
        {
            return toCopy != null ? new BolusCalculatorAdviceOutput(toCopy) : null;
        }

        public static BolusSettings CloneBolusSettings(BolusSettings toCopy)
        {
            return toCopy != null ? new BolusSettings(toCopy) : null;
        }

        public static RecommendationAction CloneRecommendationAction(RecommendationAction toCopy)
        {
            return toCopy != null ? new RecommendationAction(toCopy) : null;
        }

        public static RecommendationSettings CloneRecommendationSettings(RecommendationSettings toCopy)
        {
            return toCopy != null ? new RecommendationSettings(toCopy) : null;
        }

        public static EntryTime CloneEntryTime(EntryTime toCopy)
        {
            return toCopy != null ? new EntryTime(toCopy) : null;
        }

        public static List<TimeBlock> CloneTimeBlockList(IList<TimeBlock> toCopy)
        {
            // Copies only the list; the TimeBlock objects are the same instances.
            return toCopy != null ? new List<TimeBlock>(toCopy) : null;
        }

        public static List<LogBookEntryWithRecommendation> CloneLogBookEntryWithRecommendationList(IList<LogBookEntryWithRecommendation> toCopy)
        {
            // Unlike the other clone helpers, null yields an empty list rather than null.
            return toCopy != null ? new List<LogBookEntryWithRecommendation>(toCopy) : new List<LogBookEntryWithRecommendation>();
        }

        void BolusCalculator1_ErrorMessage(object sender, ErrorMessageEventArgs errorMessageEventArgs)
        {
            // Re-raises the event with this dual calculator as the sender, in place of calculator
            // 1.
            ErrorMessage.Raise(this, errorMessageEventArgs);
        }

        /// <summary>
        /// Calculator 1 always runs first. If it throws, calculator 2 is never called and the two
        /// may be left holding different state.
        /// </summary>
        private void ActOnAllCalcs(Action<BolusCalculatorBase> action)
        {
            action(_mBolusCalculator1);
            action(_mBolusCalculator2);
        }

        private T[] FuncOnAllCalcs<T>(Func<BolusCalculatorBase, T> func)
        {
            // The result order is fixed as [calculator 1, calculator 2], and callers compare these
            // two positions.
            return new [] {
                func(_mBolusCalculator1),
                func(_mBolusCalculator2)
            };
        }

        public void Dispose()
        {
            // The handler is detached before the calculators are disposed, so calculator 1 keeps
            // no reference back to this object.
            _mBolusCalculator1.ErrorMessage -= BolusCalculator1_ErrorMessage;
            ActOnAllCalcs(c => c.Dispose());
        }
    }
}
