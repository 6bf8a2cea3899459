/*
 * Runs a database integrity test asynchronously and returns a bool result.
 */
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Presentation.Startup
{
    public interface IDatabaseIntegrityTester
    {
        Task<bool> ExecuteTestAsync();
    }
}
