/*
 * Runs a suite of recorded tests, read from a provided stream, against two platform bolus
 * calculators and reports whether both pass. ExecuteTestAsync deserialises the list once and runs
 * all of it on calculator 1, then on calculator 2, each on a background task. It then ANDs the two
 * results. Each test resets the calculator and loads its history and input records. It then calls
 * the named computation and checks the output's CRC, the returned code and the full output record.
 * An empty list or any failure is logged and sent as one analytics event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.BolusCalculator.Integrity
{
    public class BolusCalculatorIntegrityTester : IBolusCalculatorIntegrityTester
    {
        private readonly IPlatformBolusCalculator1 _bolusCalculator1;
        private readonly IPlatformBolusCalculator2 _bolusCalculator2;
        private readonly IProvideIntegrityTests _testsProvider;
        private readonly IEventTracker _eventTracker;

        public BolusCalculatorIntegrityTester(
            IPlatformBolusCalculator1 bolusCalculator1,
            IPlatformBolusCalculator2 bolusCalculator2,
            IProvideIntegrityTests testsProvider,
            IEventTracker eventTracker)
        {
            _bolusCalculator1 = bolusCalculator1;
            _bolusCalculator2 = bolusCalculator2;
            _testsProvider = testsProvider;
            _eventTracker = eventTracker;
        }

        public async Task<bool> ExecuteTestAsync()
        {
            // The list is built once, so the emptiness check and both calculator runs see the same
            // tests.
            var testData = (await GetIntegrityTestsAsync()).ToList();
            
            if(!testData.Any())
            {
                Logger.Log<BolusCalculatorIntegrityTester>("Failed integrity tests - no integrity tests were present");
                TrackFailure();
                return false;
            }

            var calc1Result = await ExecuteTestsAsync(_bolusCalculator1, testData);
            if(calc1Result == false)
            {
                Logger.Log<BolusCalculatorIntegrityTester>("Integrity tests failed for bolus calculator 1.");
            }

            // Calculator 2 runs even when calculator 1 has failed, so the log shows the outcome
            // for both.
            var calc2Result = await ExecuteTestsAsync(_bolusCalculator2, testData);
            if(calc2Result == false)
            {
                Logger.Log<BolusCalculatorIntegrityTester>("Integrity tests failed for bolus calculator 2.");
            }

            var testResult = calc1Result && calc2Result;

            if (!testResult)
            {
                TrackFailure();
            }
            
            return testResult;
        }
        
        private async Task<IEnumerable<ithTest>> GetIntegrityTestsAsync()
        {
            // The stream is disposed when this block ends. By then ReadObject has already built
            // the Tests array, so the returned data does not depend on the stream.
            using(var inputStream = await _testsProvider.GetFileAsync())
            {
                var serialiser = new DataContractSerializer(typeof(IntegrityTestsModel));
                // A missing required member makes ReadObject throw. That exception, or a null in
                // the Data chain, propagates out of ExecuteTestAsync instead of producing false.
                var data = ((IntegrityTestsModel)serialiser.ReadObject(inputStream)).Data.BCA_IO.Tests;

                return data;                
            }
        }

        private Task<bool> ExecuteTestsAsync(IPlatformBolusCalculator calculator, IEnumerable<ithTest> tests)
        {
            // The loop runs on a thread-pool task and stops at the first failing test, so later
            // tests in the list are not run.
            return Task<bool>.Factory.StartNew(() =>
            {
                foreach(var test in tests)
                {
                    var result = ExecuteTest(calculator, test);

                    if(result == false)
                    {
                        Logger.Log<BolusCalculatorIntegrityTester>("Failed an integrity test (Test number = " + test.TestRunNumber + ")");
                        return false;                        
                    }
                }
                return true;
            });
        }

        private bool ExecuteTest(IPlatformBolusCalculator calculator, ithTest test)
        {
            Logger.Log<BolusCalculatorIntegrityTester>("Executing integrity test #" + test.TestRunNumber);
            
            // Stays -1 when FunctionCall matches neither constant, because the compute methods
            // return a ushort in the range 0 to 65535.
            var functionValue = -1;
            var bolusCalculatorAdviceOutput = new BolusCalculatorAdviceOutput();
            
            // reset the records on the calculator
            calculator.ResetBolusAdviceHistoryRecords();
            // Both resets run before every test, so history and input left by the previous test do
            // not affect this one.
            calculator.ResetBolusAdviceCurrentRecord();

            // set the history records on the calculator
            if(test.HistoryRecs.NumberOfRecords > 0)
            {
                // NumberOfRecords only decides whether this loop runs. The length of the Records
                // array decides how many records are loaded, and they are loaded in array order.
                foreach(var record in test.HistoryRecs.Records)
                {
                    calculator.SetBolusAdviceHistoryRecords(record);
                }
            }
            
            // set the advice record on the calculator
            calculator.SetBolusAdviceCurrentRecord(test.AdvRec_IN);
            
            // perform call
            if(test.FunctionCall == FunctionCall.ComputeRecommendedTotalBolus)
            {
                functionValue = calculator.ComputeRecommendedTotalBolus(bolusCalculatorAdviceOutput);
            }
            else if(test.FunctionCall == FunctionCall.ComputeCarbohydrateSuggestion)
            {
                functionValue = calculator.ComputeCarbohydrateSuggestion(bolusCalculatorAdviceOutput);
            }
            
            // 1) calc CRC - did it match the output record... if not then fail
            var calculatedCrc = BolusCalculatorHelper.CalculateCrc(bolusCalculatorAdviceOutput);
            // The CRC check comes first, so a mismatch fails the test whatever code the
            // computation returned.
            if(bolusCalculatorAdviceOutput.Crc != calculatedCrc)
            {
                Logger.Log<BolusCalculatorIntegrityTester>("Recalculated CRC doesn't match output record: " + bolusCalculatorAdviceOutput.Crc + " != " + calculatedCrc);
                return false;
            }
            
            // 2) compare error code and output record with the expected ones
            var success = test.ErrorCode == functionValue && test.AdvRec_OUT.IsEqualTo(bolusCalculatorAdviceOutput, true);
            // A test passes only when the returned code equals ErrorCode and AdvRec_OUT.IsEqualTo
            // reports a match with the produced output record.
            return success;
        }

        private void TrackFailure()
        {
            // One event is sent per failed ExecuteTestAsync call, whichever calculator or check
            // failed.
            _eventTracker.TrackEvent("system", "errors", "applicationIntegrityFailedRegressionTests", 1);
        }
    }
}
