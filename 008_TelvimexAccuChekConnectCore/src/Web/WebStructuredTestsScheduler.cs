/*
 * Finds finished, locked structured test results that are neither queued nor sent, and queues them
 * for web sync. These are each completed day of a three-day profile test and each completed event
 * pair of a testing-in-pairs test. Each item is keyed by the test's UUID plus "_I_" plus an index,
 * and that key is checked against both the sync queue and the sent-record repository. An item
 * already queued, or recorded as sent through RecordDaySentToWeb, is skipped.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class WebStructuredTestsScheduler
    {
        public string DayIndexSeperator { get { return "_I_"; } }

        IStructuredTestRepository _structuredTestRepository;
        ISendToWebRepository _sendToWebRepository;
        IWebSync _webSync;

        public WebStructuredTestsScheduler(global::Telvimex.AccuChekConnect.Core.Persistence.IStructuredTestRepository structuredTestRepository, ISendToWebRepository sendToWebRepository, IWebSync webSync)
        {
            _structuredTestRepository = structuredTestRepository;
            _sendToWebRepository = sendToWebRepository;
            _webSync = webSync;
        }

        public void CheckForStructuredTestsToBeSent()
        {
            CheckThreeDayProfileTests();
            CheckTip();
        }

        private void CheckThreeDayProfileTests()
        {
            // A null list is treated as no tests.
            var tests = _structuredTestRepository.GetThreeDayTests(-1);
            if (tests != null)
            {
                foreach (ThreeDayTest test in tests)
                {
                    foreach (Day day in test.GetDays())
                    {
                        // The conditions short-circuit in order, so the queue and the repository
                        // are consulted only for days that are completed and locked.
                        if (day.IsCompleted() && day.IsLocked() && !InQueue(test, day) && !SentToWeb(test, day))
                        {
                            _webSync.AddThreeDayProfile(GetUuid(test, day));
                        }
                    }
                }
            }
        }

        private void CheckTip()
        {
            var tests = _structuredTestRepository.GetTipTests(-1);
            if (tests != null)
            {
                foreach (TipTest test in tests)
                {
                    // The index counts every event pair, including skipped ones, so a pair's key
                    // is its position in GetEventPairs and not its position among queued pairs.
                    int index = 0;
                    foreach (EventPair eventPair in test.GetEventPairs())
                    {
                        if (eventPair.IsCompleted() && eventPair.IsLocked() && !InQueue(test, index) && !SentToWeb(test, index))
                        {
                            _webSync.AddTestingInPairs(GetUuid(test, index));
                        }
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Marks a key as sent; later checks then skip it even when it is no longer in the queue.
        /// </summary>
        public void RecordDaySentToWeb(string uuid)
        {
            _sendToWebRepository.AddRecord(uuid);
        }


        private bool SentToWeb(ThreeDayTest test, Day day)
        {
            return _sendToWebRepository.IsRecordInRepo(GetUuid(test, day));
        }

        private bool SentToWeb(TipTest test, int index)
        {
            return _sendToWebRepository.IsRecordInRepo(GetUuid(test, index));
        }

        private bool InQueue(ThreeDayTest test, Day day)
        {
            return _webSync.IsUuidAlreadyInQueue(GetUuid(test, day));
        }

        private bool InQueue(TipTest test, int index)
        {
            return _webSync.IsUuidAlreadyInQueue(GetUuid(test, index));
        }

        private string GetUuid(ThreeDayTest test, Day day)
        {
            // Day numbers are shifted down by one, so day 1 of test "abc" gives "abc_I_0"; a
            // number of 0 or less is kept as is.
            var x = day.GetDayNumber();
            if (x > 0)
                x--;
            return test.GetUUID() + DayIndexSeperator + x;
        }

        private string GetUuid(TipTest test, int index)
        {
            return test.GetUUID() + DayIndexSeperator + index;
        }
    }
}
