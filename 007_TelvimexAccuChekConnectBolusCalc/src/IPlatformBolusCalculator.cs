/*
 * Declares the calculator contract that BolusCalculatorIntegrityTester drives. The tester clears
 * the history and current records, loads history records one at a time, and then loads the current
 * record. It then runs one computation, which fills a caller-supplied output record and returns a
 * ushort code.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public interface IPlatformBolusCalculator : IDisposable
    {
        void ResetBolusAdviceHistoryRecords();

        void ResetBolusAdviceCurrentRecord();

        ushort SetBolusAdviceHistoryRecords(BolusCalculatorAdviceInput advRecOrHistoryRecIn);
        

        ushort SetBolusAdviceCurrentRecord(BolusCalculatorAdviceInput advRecOrHistoryRecIn);
        

        ushort ComputeRecommendedTotalBolus(BolusCalculatorAdviceOutput outRecord);
        

        ushort ComputeCarbohydrateSuggestion(BolusCalculatorAdviceOutput outRecord);
    }
}
