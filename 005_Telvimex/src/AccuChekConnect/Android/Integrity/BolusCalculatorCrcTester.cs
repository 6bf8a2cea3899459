/*
 * Verifies two native calculator libraries by hashing each file with CRC-32 and comparing the
 * result with the value its provider expects. Both checks run concurrently, and the test passes
 * only when both match. Any error while opening or hashing a file is logged, tracked as an event
 * and counted as a failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.BolusCalculator.Integrity;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Android.Integrity
{
    public class BolusCalculatorCrcTester : IBolusCalculatorCrcTester
    {
        private readonly IBolusCalculatorLibraryFileProvider1 _firstBolusCalculatorProvider;
        private readonly IBolusCalculatorLibraryFileProvider2 _secondBolusCalculatorProvider;
        private readonly IEventTracker _eventTracker;

        public BolusCalculatorCrcTester(IBolusCalculatorLibraryFileProvider1 firstBolusCalculatorProvider, IBolusCalculatorLibraryFileProvider2 secondBolusCalculatorProvider, IEventTracker eventTracker)
        {
            _firstBolusCalculatorProvider = firstBolusCalculatorProvider;
            _secondBolusCalculatorProvider = secondBolusCalculatorProvider;
            _eventTracker = eventTracker;
        }

        public async Task<bool> ExecuteTestAsync()
        {
            // Each check catches its own exceptions, so WhenAll completes with two booleans rather
            // than faulting.
            var results = await Task.WhenAll(
                CheckCalculatorCrc(_firstBolusCalculatorProvider, _eventTracker),
                CheckCalculatorCrc(_secondBolusCalculatorProvider, _eventTracker)
            );

            return results.All(result => result);
        }

        private static async Task<bool> CheckCalculatorCrc(IBolusCalculatorLibraryFileProvider provider, IEventTracker tracker)
        {
            byte[] hash;

            try
            {
                // The inner await gets the file from the provider and the outer one opens it for
                // reading; the stream is disposed once hashing ends.
                using (Stream fileStream = await (await provider.GetFileAsync()).OpenAsync(PCLStorage.FileAccess.Read))
                {
                    var crc32 = new Crc32();
                    hash = await crc32.ComputeHashAsync(fileStream);
                }
            }
            catch (Exception e)
            {
                Logger.Log<BolusCalculatorCrcTester>("Exception while trying to verify the calculator crc: " + e);
                tracker.TrackEvent("system", "errors", "applicationIntegrityFailedCrc", 1);

                return false;
            }

            var computedCrc = string.Join("", hash.Select(b => b.ToString("x2").ToLowerInvariant()));
            // The hex string is parsed as a signed 32-bit number and printed in the invariant
            // culture to match ExpectedCrc, e.g. bytes ff ff ff ff give "ffffffff", then -1, then
            // "-1".
            return provider.ExpectedCrc == Convert.ToInt32(computedCrc, 16).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
