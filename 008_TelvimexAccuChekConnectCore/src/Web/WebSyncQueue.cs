/*
 * Adds pending uploads as WebRecords to a repository, where the type and Uuid say what the upload
 * agent should send later. Each Add method builds one record and saves it under a lock. Adding a
 * logbook entry also queues its pictures unless the operation is Delete. The lock covers only Save
 * and SaveAll; the lookup and the count are read without it.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.Logging;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.Web {
    public class WebSyncQueue : IWebSync {
        private readonly IWebRecordRepository _webRepo;
        private readonly ILogBookEntryRepository _lbeRepository;
        private readonly object _repoLock = new object();

        public WebSyncQueue(IWebRecordRepository webRepo,
            ILogBookEntryRepository lbeRepository)
        {
            _webRepo = webRepo;
            _lbeRepository = lbeRepository;
        }

        /// <summary>
        /// New and Update also queue one picture record per picture of the entry; Delete queues
        /// only the entry.
        /// </summary>
        public void AddLogbookEntry(string uuid, WebRecord.OperationType operationType) {
            var wr = new WebRecord(WebRecord.EntryType.LogBookEntry, uuid, operationType);
            SaveRecord(wr);
            LogInfo("Adding", wr);

            // if it is an insert or update operation then add picture
            if (operationType != WebRecord.OperationType.Delete) {
                AddPicture(uuid);
            }
        }

        /// <summary>
        /// Saves all records in one SaveAll under the lock, each as New. Unlike AddLogbookEntry, it
        /// queues no pictures and logs nothing.
        /// </summary>
        public void AddLogBookEntries(IEnumerable<string> uuids) {
            List<WebRecord> webRecords = uuids
                .Select(uuid => new WebRecord(WebRecord.EntryType.LogBookEntry, uuid, WebRecord.OperationType.New))
                .ToList();

            lock (_repoLock) {
                _webRepo.SaveAll(webRecords);
            }
        }

        /// <summary>
        /// A null Uuid tells the upload agent to create bolus settings from the current state when
        /// it sends.
        /// </summary>
        public void AddBolusSettings() {
            var wr = new WebRecord(WebRecord.EntryType.BolusSettings, null, WebRecord.OperationType.New);
            SaveRecord(wr);
            LogInfo("Adding", wr);
        }

        public void AddBolusRecommendation(string uuid) {
            var wr = new WebRecord(WebRecord.EntryType.BolusSettings, uuid, WebRecord.OperationType.New);
            SaveRecord(wr);
            LogInfo("Adding", wr);
        }

        public void AddThreeDayProfile(string uuid) {
            var wr = new WebRecord(WebRecord.EntryType.ThreeDay, uuid, WebRecord.OperationType.New);
            SaveRecord(wr);
            LogInfo("Adding", wr);
        }

        public void AddTestingInPairs(string uuid) {
            var wr = new WebRecord(WebRecord.EntryType.TestinInPairs, uuid, WebRecord.OperationType.New);
            SaveRecord(wr);
            LogInfo("Adding", wr);
        }

        public bool IsUuidAlreadyInQueue(string uuid) {
            return _webRepo.IsUuidInRepo(uuid);
        }

        /// <summary>
        /// Loads the entry and queues every picture as New, even when the entry itself was queued
        /// as an Update.
        /// </summary>
        private void AddPicture(string uuid) {
            // only gets pictures for uuid
            LogBookEntry lbe = _lbeRepository.GetEntry(uuid);
            foreach (var picture in lbe.Pictures) {
                AddPicture(picture, WebRecord.OperationType.New);
            }
        }

        private void AddPicture(Picture picture, WebRecord.OperationType operationType) {
            // The invariant culture keeps the id in a form that int.Parse in the upload agent
            // reads back.
            var wr = new WebRecord(WebRecord.EntryType.Pictures, picture.Id.ToString(System.Globalization.CultureInfo.InvariantCulture), operationType);
            SaveRecord(wr);
            LogInfo("Adding picture", wr);
        }

        private void SaveRecord(WebRecord wr) {
            lock (_repoLock) {
                _webRepo.Save(wr);
            }
        }

        /// <summary>
        /// Each call also asks the repository for the queue size, so each add costs one extra
        /// Count.
        /// </summary>
        private void LogInfo(string operation, WebRecord entry) {
            Logger.Log<WebSyncQueue>(operation + " LogBookEntry UUID: " + entry.Uuid + " to/from web sync queue.");
            Logger.Log<WebSyncQueue>("There are " + _webRepo.Count().ToString() + " items in the web sync queue.");
        }
    }
}
