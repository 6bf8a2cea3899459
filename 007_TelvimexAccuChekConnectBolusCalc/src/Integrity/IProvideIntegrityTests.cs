/*
 * Supplies the serialised test stream. The tester disposes the stream after reading it.
 */
using System.IO;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.BolusCalculator.Integrity
{
    public interface IProvideIntegrityTests
    {
        Task<Stream> GetFileAsync();
    }
}
