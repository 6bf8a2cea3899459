/*
 * Adds items to the upload queue by uuid, including logbook entries with an operation type,
 * recommendations, three-day profiles and testing-in-pairs results. It also adds bolus settings
 * and checks whether a uuid is already queued.
 */
using System.Collections.Generic;
using static Telvimex.AccuChekConnect.Core.DomainModel.WebRecord;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IWebSync
    {
        void AddLogbookEntry(string uuid, OperationType operationType);
        void AddLogBookEntries(IEnumerable<string> uuids);
        void AddBolusSettings();
        void AddBolusRecommendation(string uuid);
        void AddThreeDayProfile(string uuid);
        void AddTestingInPairs(string uuid);
        bool IsUuidAlreadyInQueue(string uuid);
    }
}
