/*
 * Persists structured tests of two kinds, three-day tests and pair tests (TipTest), converting
 * between domain objects and StructuredTestDbItem rows through the model converter and the base
 * repository's connection helpers. Every read goes through ConvertToDomainModel, which also
 * queries the day and log book repositories to fill in a test's days or event pairs and their
 * entries. Starting a scheduled test sets it ACTIVE, saves it and creates its three days or seven
 * pairs in one transaction, and deleting removes a test's days before its row. Type and status are
 * stored as enum name strings, so queries compare against ToString() values computed before the
 * query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Telvimex.PclSupport;
using Telvimex.AccuChekConnect.Localization;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class StructuredTestRepository : BaseRepository<StructuredTestDbItem>, IStructuredTestRepository
    {

        private readonly StructuredTestModelConverter _structuredTestModelConverter;
        private readonly IDayRepository _dayRepository;
        private readonly ILogBookEntryRepository _logBookEntryRepository;

        public StructuredTestRepository(IDatabaseConnectionFactory connectionFactory, StructuredTestModelConverter structuredTestModelConverter, IDayRepository dayRepository, ILogBookEntryRepository logBookEntryRepository) : base(connectionFactory)
        {
            _structuredTestModelConverter = structuredTestModelConverter;
            _dayRepository = dayRepository;
            _logBookEntryRepository = logBookEntryRepository;
        }

        /// <summary>
        /// Any type other than ThreeDay is cast to TipTest. The id is reset to zero so the row is
        /// stored as a new one, and the key is read back from the item after Insert so the domain
        /// test carries it.
        /// </summary>
        public int SaveViaInsert(StructuredTest test)
        {
            StructuredTestDbItem testDbItem;

            if (test.Type == StructuredTestType.ThreeDay)
            {
                testDbItem = _structuredTestModelConverter.ConvertToPersistenceModel((ThreeDayTest) test);
            }
            else
            {
                testDbItem = _structuredTestModelConverter.ConvertToPersistenceModel((TipTest) test);
            }

            // INSERT test
            testDbItem.Id = 0;
            Insert(testDbItem);

            test.SetId(testDbItem.Id);
            return test.GetId();
        }

        public int SaveStructuredTest(ThreeDayTest test)
        {
            var itemToSave = _structuredTestModelConverter.ConvertToPersistenceModel(test);

            // The id returned by Upsert is written back into the domain test, so callers holding
            // the object see its row id.
            var id = Upsert(itemToSave);

            test.SetId(id);

            return id;
        }

        public int SaveStructuredTest(TipTest test)
        {
            var itemToSave = _structuredTestModelConverter.ConvertToPersistenceModel(test);

            var id = Upsert(itemToSave);

            test.SetId(id);

            return id;
        }

        public StructuredTest GetStructuredTest(int id)
        {
            var structuredTestDbItem = GetById(id);
            return ConvertToDomainModel(structuredTestDbItem);
        }

        public StructuredTest GetStructuredTest(string uuid)
        {
            // Conversion runs per row after the Where, and FirstOrDefault stops at the first
            // match, so at most one row is hydrated; returns null when no row has this uuid.
            return WithConnection(connection =>
                (
                    from item in connection.Table<StructuredTestDbItem>().Where(item => item.Uuid == uuid)
                    select ConvertToDomainModel(item)
                ).FirstOrDefault());
        }


        public StructuredTest GetStructuredTestFromDayId(int dayId)
        {
            // Looks up the day first and follows its stored test id to the owning test.
            var structuredTestId = _dayRepository.GetDay(dayId).GetTestId();
            return GetStructuredTest(structuredTestId);
        }

        public ThreeDayTest GetLatestThreeDayTest()
        {
            // Only ACTIVE or PAST three-day tests count, so SCHEDULED and INCOMPLETE ones are
            // skipped; the one with the largest StartDate is returned, or null if none.
            var threeDayType = StructuredTestType.ThreeDay.ToString();
            var activeStatusString = StructuredTestStatus.ACTIVE.ToString();
            var pastStatusString = StructuredTestStatus.PAST.ToString();
            return WithConnection(connection =>
                (
                    from st in connection.Table<StructuredTestDbItem>().Where(st => st.Type == threeDayType && (st.Status == activeStatusString || st.Status == pastStatusString)).OrderByDescending(entry => entry.StartDate)
                    select ConvertToDomainModel(st)
                ).Select(t => (ThreeDayTest)t).FirstOrDefault());
        }

        public TipTest GetLatestTipTest()
        {
            // The Pair type value is the one stored for TipTest rows.
            var tipType = StructuredTestType.Pair.ToString();
            var activeStatusString = StructuredTestStatus.ACTIVE.ToString();
            var pastStatusString = StructuredTestStatus.PAST.ToString();
            return WithConnection(connection =>
                            (
                                from st in connection.Table<StructuredTestDbItem>().Where(st => st.Type == tipType && (st.Status == activeStatusString || st.Status == pastStatusString)).OrderByDescending(entry => entry.StartDate)
                                select ConvertToDomainModel(st)
                            ).Select(t => (TipTest)t).FirstOrDefault());
        }

        public void DeleteTest(ThreeDayTest test)
        {
            // Days and the test row are removed in one transaction, with the days going first.
            WithinTransaction(_ =>
            {
                var days = _dayRepository.GetDaysFor3DP(test.GetId());
                foreach (var day in days)
                {
                    _dayRepository.DeleteDay(day);
                }

                Delete(test.GetId());
            });

        }

        public void DeleteTest(TipTest test)
        {
            WithinTransaction(_ =>
            {
                var days = _dayRepository.GetPairsForTiP(test.GetId());
                foreach (var day in days)
                {
                    _dayRepository.DeleteDay(day);
                }

                Delete(test.GetId());
            });

        }

        public StructuredTest GetActiveStructuredTest()
        {
            var activeStatusString = StructuredTestStatus.ACTIVE.ToString();
            // SingleOrDefault throws if more than one row is ACTIVE, so the code relies on at most
            // one active test across both kinds; returns null when none is active.
            return WithConnection(connection =>
            (
                from t in connection.Table<StructuredTestDbItem>().Where(t => t.Status == activeStatusString)
                select ConvertToDomainModel(t)
            ).SingleOrDefault());
        }

        public ThreeDayTest GetActiveThreeDayTest()
        {
            // The as cast yields null when the active test is a TipTest, as does the pair variant
            // below when it is a three-day test.
            return GetActiveStructuredTest() as ThreeDayTest;
        }

        public TipTest GetActiveTestingInPairsTest()
        {
            return GetActiveStructuredTest() as TipTest;
        }

        public ThreeDayTest GetScheduledThreeDayTest()
        {
            var threeDayType = StructuredTestType.ThreeDay.ToString();
            var scheduledStatus = StructuredTestStatus.SCHEDULED.ToString();
            return WithConnection(connection =>
                (
                    from t in connection.Table<StructuredTestDbItem>().Where(t => t.Type == threeDayType && t.Status == scheduledStatus)
                    select ConvertToDomainModel(t)
                ).Cast<ThreeDayTest>().SingleOrDefault());
        }

        /// <summary>
        /// Unlike GetScheduledThreeDayTest, this only matches a scheduled test whose StartDate, in
        /// milliseconds since 1970, is strictly before now; a test starting at 1000 is returned
        /// when now is 1001 but not when now is 1000.
        /// </summary>
        public ThreeDayTest GetStartableThreeDayTest()
        {
            var threeDayType = StructuredTestType.ThreeDay.ToString();
            var scheduledStatus = StructuredTestStatus.SCHEDULED.ToString();
            return WithConnection(connection =>
            (
                from t in connection.Table<StructuredTestDbItem>().Where(t => t.Type == threeDayType && t.Status == scheduledStatus && t.StartDate < DateTimeWrapper.Now.TimeInMillisSinceJan1970)
                select ConvertToDomainModel(t)
            ).Cast<ThreeDayTest>().SingleOrDefault());
        }

        /// <summary>
        /// Picks the one scheduled test of either kind whose start time has passed; returns false
        /// if there is none and throws if there are several. The status change, save and child
        /// creation share one transaction.
        /// </summary>
        public bool StartPendingTest()
        {
            return WithinTransaction(connection =>
            {
                var scheduledStatus = StructuredTestStatus.SCHEDULED.ToString();
                var test = 
                    (
                        from t in connection.Table<StructuredTestDbItem>().Where(t => t.Status == scheduledStatus && t.StartDate < DateTimeWrapper.Now.TimeInMillisSinceJan1970)
                        select ConvertToDomainModel(t)
                    ).SingleOrDefault();

                if (test == null) return false;

                // Status is set before saving so the upsert stores ACTIVE.
                test.SetStatus(StructuredTestStatus.ACTIVE);

                if (test.Type == StructuredTestType.ThreeDay)
                {
                    var activeTest = (ThreeDayTest)test;

                    SaveStructuredTest(activeTest);

                    // Days are created after the save, keyed by the test's id.
                    CreateDaysForThreeDay(activeTest);

                }
                else
                {
                    var activeTest = (TipTest)test;

                    SaveStructuredTest(activeTest);

                    CreatePairsForTip(activeTest);
                }
                return true;
            });
        }

        /// <summary>
        /// Historical means INCOMPLETE or PAST; newest rows by Id come first. ToList runs inside
        /// WithConnection so all rows are converted and hydrated while the connection is open.
        /// </summary>
        public IEnumerable<StructuredTest> GetHistoricalTests(StructuredTestType testType)
        {
            var testTypeString = testType.ToString(); // SQL-net doesn't support the ToString() method in clauses
            var incompleteStatusString = StructuredTestStatus.INCOMPLETE.ToString();
            var pastStatusString = StructuredTestStatus.PAST.ToString();
            return WithConnection(connection =>
            (
                from st in connection.Table<StructuredTestDbItem>().Where(st => st.Type == testTypeString && (st.Status == incompleteStatusString || st.Status == pastStatusString)).OrderByDescending(entry => entry.Id)
                select ConvertToDomainModel(st)
            ).ToList());
        }

        /// <summary>
        /// Take(limit) sits in the table query, so only the newest limit rows by Id are read and
        /// hydrated; a limit of 0 yields an empty list.
        /// </summary>
        public IEnumerable<ThreeDayTest> GetThreeDayTests(int limit)
        {
            var threeDayType = StructuredTestType.ThreeDay.ToString(); // SQL-net doesn't support the ToString() method in clauses
            return WithConnection(connection =>
                (
                    from st in connection.Table<StructuredTestDbItem>().Where(st => st.Type == threeDayType).OrderByDescending(entry => entry.Id).Take(limit)
                    select ConvertToDomainModel(st)
                ).Select(t => (ThreeDayTest)t).ToList());
        }

        public IEnumerable<TipTest> GetTipTests(int limit)
        {
            var tipType = StructuredTestType.Pair.ToString(); // SQL-net doesn't support the ToString() method in clauses
            return WithConnection(connection =>
                (
                    from st in connection.Table<StructuredTestDbItem>().Where(st => st.Type == tipType).OrderByDescending(entry => entry.Id).Take(limit)
                    select ConvertToDomainModel(st)
                ).Select(t => (TipTest)t).ToList());
        }

        /// <summary>
        /// Builds the bare test from the row, then fills in its children; every type other than
        /// ThreeDay is treated as a TipTest.
        /// </summary>
        private StructuredTest ConvertToDomainModel(StructuredTestDbItem item)
        {
            var structuredTest = _structuredTestModelConverter.ConvertToDomainModel(item);

            if (structuredTest.Type == StructuredTestType.ThreeDay)
            {
                HydrateThreeDayTest((ThreeDayTest)structuredTest);
            }
            else
            {
                HydrateTipTest((TipTest)structuredTest);
            }

            return structuredTest;
        }

        /// <summary>
        /// The start date is parsed from its text and moved to the breakfast hour and minute, then
        /// three days numbered 1 to 3 are saved a day apart. With breakfast at 07:30, days 1, 2 and
        /// 3 fall at 07:30 on the start date and the two following dates.
        /// </summary>
        private void CreateDaysForThreeDay(ThreeDayTest activeTest)
        {
            var breakfastTime = activeTest.GetBreakfastTime();
            var startDateTime = DateTimeWrapper.Parse(activeTest.GetStartDateText());
            startDateTime = startDateTime.Mutate(hour: breakfastTime.Hours, minute: breakfastTime.Minutes);

            for (int i = 1; i <= 3; i++)
            {
                _dayRepository.SaveDay(new Day(activeTest.GetId(), i, startDateTime));
                startDateTime = startDateTime.AddDays(1);
            }
        }

        private void CreatePairsForTip(TipTest activeTest)
        {
            // Creates seven event pairs numbered 1 to 7 for the test.
            for (int i = 1; i <= 7; i++)
            {
                _dayRepository.SaveDay(new EventPair(activeTest.GetId(), i));
            }
        }

        private void HydrateThreeDayTest(ThreeDayTest test)
        {
            var days = _dayRepository.GetDaysFor3DP(test.GetId()).ToList();
            foreach (var day in days)
            {
                // Entries are loaded by each day's id and attached before the days are set on the
                // test.
                day.SetEntries(_logBookEntryRepository.GetEntriesForDay(day.GetId()).ToList());
            }

            test.SetDays(days);
        }

        private void HydrateTipTest(TipTest test)
        {
            var pairs = _dayRepository.GetPairsForTiP(test.GetId()).ToList();
            foreach (var pair in pairs)
            {
                var result = _logBookEntryRepository.GetEntriesForDay(pair.GetId()).ToList();
                // SingleOrDefault leaves the pre or post entry null when the pair has none and
                // throws if a pair holds more than one of either kind; the full entry list is
                // attached as well.
                pair.SetPreEventEntry(result.SingleOrDefault(e => e.IsTiPPreEvent()));
                pair.SetPostEventEntry(result.SingleOrDefault(e => e.IsTiPPostEvent()));
                pair.SetEntries(result);
            }

            test.SetEventPairs(pairs);
        }
    }
}
