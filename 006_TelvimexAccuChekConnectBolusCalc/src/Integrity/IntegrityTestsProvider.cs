/*
 * Supplies the calculator's regression-test data as a stream opened from an Android raw resource,
 * wrapped in a task.
 */
using System.IO;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.BolusCalculator.Integrity
{
    public class IntegrityTestsProvider : IProvideIntegrityTests
    {
        private readonly Android.Content.Context _context;

        public IntegrityTestsProvider(Android.Content.Context context)
        {
            _context = context;
        }

        public Task<Stream> GetFileAsync()
        {
            // The resource is opened inside a started task so callers can await it. Nothing here
            // disposes the returned stream, so the caller owns it.
            return Task.Factory.StartNew(() =>
            {
                return _context.Resources.OpenRawResource(BolusCalculator.Resource.Raw.calc_regression_tests);
            });
        }
    }
}
