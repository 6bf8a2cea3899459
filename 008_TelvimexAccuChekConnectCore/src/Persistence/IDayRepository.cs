/*
 * Loads, saves and deletes Day records. It also lists the days of a three-day profile test, or the
 * event pairs of a testing-in-pairs test, by test id.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IDayRepository : IRepository
    {
        Day GetDay(int dayId);

        int SaveViaInsert(Day day);
        
        int SaveDay(Day day);

        IEnumerable<Day> GetDaysFor3DP(int testId);

        void DeleteDay(Day day);

        IEnumerable<EventPair> GetPairsForTiP(int testId);
    }
}
