/*
 * Declares a disposable bolus calculator that reports problems through the ErrorMessage event. Its
 * members fall into three groups. The first configures the calculator: units, current time, hypo
 * value, bolus settings with their time blocks, and advisor timestamps. The second loads and reads
 * history records and the current record. The third computes carbohydrate and total bolus
 * suggestions into an output record, reads active insulin, and applies a recommendation with the
 * amounts actually injected and eaten. The signature gives no required call order.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public interface IDualBolusCalculator : IDisposable
    {
        event EventHandler<ErrorMessageEventArgs> ErrorMessage;

        void ResetCalculator();

        void SetUnits(BloodGlucoseUnit bgUnit, CarbUnit carbUnit);

        void SetCurrentDateTime(long datetime);

        void SetHypoValue(decimal hypo);

        void SetBolusSettings(BolusSettings bs, List<TimeBlock> timeblocks);

        /// <summary>
        /// Either timestamp may be null, because the parameter types are nullable longs.
        /// </summary>
        void SetAdvisorEnabledDisabledTimestamps(long? advisorLastEnabled, long? advisorLastDisabled);

        float GetActiveInsulin(BolusCalculatorAdviceInput advIn, BolusCalculatorAdviceOutput advOut);

        /// <summary>
        /// Get all current history records.
        /// </summary>
        IList<LogBookEntryWithRecommendation> GetUpdatedHistoryRecords();

        /// <summary>
        /// Set the RecommendationRecords
        /// </summary>
        bool SetHistoryRecords(IList<LogBookEntryWithRecommendation> entries);

        bool SetBolusAdviceCurrentRecord(LogBookEntry entry, RecommendationAction action, RecommendationSettings settings, EntryTime entryTime, bool meterFlagLO, bool meterFlagHI);

        BolusCalculatorAdviceInput GetCurrentRecord();

        /// <summary>
        /// Both compute methods return a ushort and take the output record they work on.
        /// </summary>
        ushort ComputeCarbohydrateSuggestion(BolusCalculatorAdviceOutput outputData);

        ushort ComputeRecommendedTotalBolus(BolusCalculatorAdviceOutput outputData);

		/// <summary>
		/// Applies the recommendation.
		/// </summary>
		/// <param name="in">Input.</param>
		/// <param name="out">Output.</param>
		/// <param name="actualInject">Actual inject.</param>
		/// <param name="actualCarbs">Actual carbs.</param>
		void ApplyRecommendation(BolusCalculatorAdviceInput @in, BolusCalculatorAdviceOutput @out, float? actualInject, float? actualCarbs);
    }
}
