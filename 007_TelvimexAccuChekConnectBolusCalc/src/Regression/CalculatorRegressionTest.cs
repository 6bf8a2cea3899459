/*
 * Template for one bolus-advice regression case run against a DualBolusCalculator. The constructor
 * subscribes to the calculator's ErrorMessage event and Dispose removes that handler. Between
 * them, Execute resets the calculator and fixes units to mg/dL and grams. It then builds settings,
 * time blocks and a logbook entry through the abstract hooks, requests a recommendation and
 * compares it with the values the subclass expects. Any failed step returns false, most of them
 * after logging why.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.BolusCalculator.Regression
{
    public abstract class CalculatorRegressionTest : IDisposable
    {
        private readonly DualBolusCalculator _dualBolusCalculator;
        /// <summary>
        /// Last error reported through the ErrorMessage event; only the handler sets it, and
        /// Execute checks it after the value comparisons.
        /// </summary>
        private BolusCalculatorError? _errorMessage;

        /// <summary>
        /// Time the calculator clock and advisor window are set to; in both shown subclasses it
        /// equals the timestamp BuildLBE1 puts on the entry.
        /// </summary>
        protected abstract DateTimeWrapper EntryTime { get; }
        protected abstract float ExpectedRecommendedCorrectionBolus { get; }
        protected abstract float ExpectedRecommendedMealBolus { get; }
        protected abstract float ExpectedRecommendedTotalBolus { get; }
        protected DualBolusCalculator Calculator { get { return _dualBolusCalculator; } }

        protected CalculatorRegressionTest(DualBolusCalculator dualBolusCalculator)
        {
            // Checked before subscribing, because the constructor dereferences the calculator
            // straight away.
            if (dualBolusCalculator == null)
            {
                throw new ArgumentNullException("dualBolusCalculator");
            }

            _dualBolusCalculator = dualBolusCalculator;

            // subscribe to events
            Calculator.ErrorMessage += Calculator_ErrorMessage;
        }

        private void Calculator_ErrorMessage(object sender, ErrorMessageEventArgs errorMessageEventArgs)
        {
            _errorMessage = errorMessageEventArgs.ErrorMessages;
        }

        internal bool Execute()
        {
            Calculator.ResetCalculator();
            Calculator.SetUnits(BloodGlucoseUnit.MilligramsPerDeciliter, CarbUnit.Grams);

            // Order matters: the virtual defaults are built first and SetBolusAdvancedSettings
            // then mutates that same object, so subclass values add to or overwrite the defaults.
            BolusSettings bolusSettings = this.BuildBolusSettings();
            SetBolusAdvancedSettings(bolusSettings);
            // ToList runs the subclasses' yield iterators once. SetBolusSettings and the
            // recommendation settings then share one list of the same TimeBlock objects, instead
            // of each enumeration creating fresh blocks.
            var blocks = BuildTimeBlocks().ToList();

            LogBookEntry lbe1 = BuildLBE1();
            var recommendationAction = new RecommendationAction();
            var recommendationSettings = BuildRecommendationSettings(lbe1, bolusSettings, blocks);

            // Inside new, EntryTime names the type; EntryTime.TimeInMillisSinceJan1970 reads the
            // abstract property.
            var entryTime = new EntryTime(lbe1.Uuid, EntryTime.TimeInMillisSinceJan1970, 0L);
            Calculator.SetAdvisorEnabledDisabledTimestamps(0, EntryTime.TimeInMillisSinceJan1970);
            Calculator.SetHypoValue(64);
            Calculator.SetBolusSettings(bolusSettings, blocks);
            Calculator.SetCurrentDateTime(EntryTime.TimeInMillisSinceJan1970);

            // A rejected record ends the test without a log entry, unlike the checks below.
            if (!Calculator.SetBolusAdviceCurrentRecord(lbe1, recommendationAction, recommendationSettings, entryTime, false, false))
            {
                return false;
            }

            // Query Calculator
            var bolusCalculatorAdviceOutput = new BolusCalculatorAdviceOutput();
            // Any non-zero return counts as failure; the bolus values are read from the output
            // object this call fills.
            ushort recommedndedTotal = Calculator.ComputeRecommendedTotalBolus(bolusCalculatorAdviceOutput);

            // Processing expected resut
            if (recommedndedTotal != 0)
            {
                Logger.Log<CalculatorRegressionTestOne>(string.Concat("Compute Recommended Total Bolus result was non-zero => ", recommedndedTotal));
                return false;
            }

            // compare value
            if (bolusCalculatorAdviceOutput.RecommendedCorrectionBolus != ExpectedRecommendedCorrectionBolus)
            {
                // Comparisons are exact. The expected values in the shown subclasses (-4.0, 0.0,
                // 3.5, 5.5) are multiples of 0.5 and exactly representable as floats, so no
                // rounding noise sits in the expected side.
                Logger.Log<CalculatorRegressionTestOne>(string.Concat("Recommended Correction Bolus should have been ", ExpectedRecommendedCorrectionBolus, ", was ", bolusCalculatorAdviceOutput.RecommendedCorrectionBolus));
                return false;
            }

            // compare value
            if (bolusCalculatorAdviceOutput.RecommendedMealBolus != ExpectedRecommendedMealBolus)
            {
                Logger.Log<CalculatorRegressionTestOne>(string.Concat("Recommended Meal Bolus should have been ", ExpectedRecommendedMealBolus, ", was ", bolusCalculatorAdviceOutput.RecommendedMealBolus));
                return false;
            }

            // compare value
            if (bolusCalculatorAdviceOutput.RecommendedTotalBolus != ExpectedRecommendedTotalBolus)
            {
                Logger.Log<CalculatorRegressionTestOne>(string.Concat("Recommended Total Bolus should have been ", ExpectedRecommendedTotalBolus, ", was ", bolusCalculatorAdviceOutput.RecommendedTotalBolus));
                return false;
            }

            // check for an error recieved from the callback
            if (_errorMessage.HasValue)
            {
                Logger.Log<CalculatorRegressionTestOne>(string.Concat("Error was encountered: ", _errorMessage.Value));
                return false;
            }

            // Null or an empty list passes; any updated history record fails the test.
            IList<LogBookEntryWithRecommendation> updatedHistory = Calculator.GetUpdatedHistoryRecords();

            if (updatedHistory != null && updatedHistory.Count > 0)
            {
                Logger.Log<CalculatorRegressionTestOne>("History records were updated");
                return false;
            }

            return true;
        }

        protected abstract void SetBolusAdvancedSettings(BolusSettings bolusSettings);
        protected abstract IEnumerable<TimeBlock> BuildTimeBlocks();
        protected abstract LogBookEntry BuildLBE1();

        protected abstract RecommendationSettings BuildRecommendationSettings(LogBookEntry entry, BolusSettings bs, List<TimeBlock> timeBlocks);

        /// <summary>
        /// The defaults mirror the 960-minute block of both shown subclasses: range 233 and 71,
        /// carb ratio 182 g with 16.4, and sensitivity 393 mg/dL with 45.2.
        /// </summary>
        protected virtual BolusSettings BuildBolusSettings()
        {
            // setup an empty BolusSettings block with defaults
            var bolusSettings = new BolusSettings()
            {
                CompletedBasicSetup = true,
                MaxInsulinDose = 50.0,
                MealRise = 89.0
            };

            bolusSettings.TargetRange = new TargetRange(new Bg(233.0m, BloodGlucoseUnit.MilligramsPerDeciliter),
                                                        new Bg(71.0m, BloodGlucoseUnit.MilligramsPerDeciliter));

            bolusSettings.CarbRatio = new CarbRatio(new Carb(182m, CarbUnit.Grams), 16.4f);

            bolusSettings.InsulinSensitivity = new InsulinSensitivity(new Bg(393.0m, BloodGlucoseUnit.MilligramsPerDeciliter), 45.2);

            return bolusSettings;
        }

        /// <summary>
        /// Builds a block from plain numbers: time in minutes, range bounds and sensitivity BG in
        /// mg/dL, and carbs in grams. The float-to-decimal casts round to seven significant digits,
        /// so 49.4f becomes exactly 49.4m rather than the float's longer binary expansion.
        /// </summary>
        protected TimeBlock MakeTimeBlock(
          Int32 time,
          Int32 lr, Int32 ur,
          float crInsulin, Int32 crCarb,
          float isInsulin, Int32 isBg)
        {
            return new TimeBlock(Telvimex.AccuChekConnect.Core.Time.FromMinutes(time),
                                 new Bg(lr, BloodGlucoseUnit.MilligramsPerDeciliter),
                                 new Bg(ur, BloodGlucoseUnit.MilligramsPerDeciliter),
                                 (decimal)crInsulin, new Carb(crCarb, CarbUnit.Grams),
                                 (decimal)isInsulin, new Bg(isBg, BloodGlucoseUnit.MilligramsPerDeciliter));
        }

        /// <summary>
        /// Removing the handler stops later calculator errors from being written into this instance
        /// and drops the calculator's reference to it.
        /// </summary>
        public virtual void Dispose()
        {
            Calculator.ErrorMessage -= Calculator_ErrorMessage;
        }
    }
}
