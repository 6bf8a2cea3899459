/*
 * Records uuids and answers whether a given one is present; it does not extend IRepository.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface ISendToWebRepository
    {
        bool IsRecordInRepo(string uuid);
        void AddRecord(string uuid);
    }
}
