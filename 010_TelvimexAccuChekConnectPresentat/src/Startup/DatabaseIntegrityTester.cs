using Telvimex.AccuChekConnect.Core.Persistence;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Presentation.Startup
{
    /// <summary>
    /// This test guarantees that the database is not corrupted during the startup phase of the application.
    /// </summary>
    public class DatabaseIntegrityTester : IDatabaseIntegrityTester
    {
        private readonly IDatabaseConfig _dbConfig;

        public DatabaseIntegrityTester(IDatabaseConfig dbConfig)
        {
            _dbConfig = dbConfig;
        }

        public async Task<bool> ExecuteTestAsync()
        {
            // Runs the synchronous integrity check on a task so the caller's thread is not blocked
            // while the database is examined.
            return await Task.Factory.StartNew(() => _dbConfig.IntegrityCheck());
        }
    }
}
