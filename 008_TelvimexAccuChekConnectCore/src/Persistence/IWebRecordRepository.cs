/*
 * Persists WebRecord items: add one or many, fetch the next, delete, count, test for emptiness, or
 * look one up by uuid.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    using System.Collections.Generic;
    using Telvimex.AccuChekConnect.Core.DomainModel;

    public interface IWebRecordRepository : IRepository
    {
        void SaveAll(IEnumerable<WebRecord> items);

        void Save(WebRecord item);

        WebRecord GetNext();

        void Delete(WebRecord item);

        bool IsEmpty();

        bool IsUuidInRepo(string uuid);

        int Count();
    }
}
