/*
 * Stores three-day profile and testing-in-pairs tests behind a common StructuredTest type. Each
 * kind is saved and deleted through its own overload, and tests are loaded by id, uuid, day id or
 * state.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IStructuredTestRepository : IRepository
    {
        int SaveViaInsert(StructuredTest test);
        
        /// <summary>
        /// Save the test to the database.
        /// </summary>
        /// <param name="test">the test to save.</param>
        /// <returns>the row ID of the saved entry.</returns>
        int SaveStructuredTest(ThreeDayTest test);

        int SaveStructuredTest(TipTest test);
        StructuredTest GetStructuredTest(int id);
        StructuredTest GetStructuredTest(string uuid);
        StructuredTest GetStructuredTestFromDayId(int dayId); 
        StructuredTest GetActiveStructuredTest();
        /// <summary>
        /// Returns a bool rather than a test, so callers learn only whether a pending test was
        /// started.
        /// </summary>
        bool StartPendingTest();
        /// <summary>
        /// The lookups for the active, startable, scheduled and latest test each return a single
        /// test. GetThreeDayTests and GetTipTests instead take a limit and return several.
        /// </summary>
        ThreeDayTest GetActiveThreeDayTest();
        ThreeDayTest GetStartableThreeDayTest();
        ThreeDayTest GetScheduledThreeDayTest();
        ThreeDayTest GetLatestThreeDayTest();
        IEnumerable<ThreeDayTest> GetThreeDayTests(int limit);
        TipTest GetActiveTestingInPairsTest();
        TipTest GetLatestTipTest();
        IEnumerable<TipTest> GetTipTests(int limit);

        void DeleteTest(ThreeDayTest test);
        void DeleteTest(TipTest test);

        /// <summary>
        /// Lists the historical tests of one StructuredTestType.
        /// </summary>
        IEnumerable<StructuredTest> GetHistoricalTests(StructuredTestType testType);
    }
}
