/*
 * Copies a logbook entry time between its domain object and database row; loading rebuilds the
 * object from entry UUID, base time and delta, then restores its id.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    public class EntryTimeModelConverter
    {
        public Model.EntryTimeDbItem ConvertToPersistenceModel(DomainModel.EntryTime item)
        {

            return new Model.EntryTimeDbItem()
            {
                Id = item.GetId(),
                LogBookEntryUuid = item.GetEntryUUID(),
                BaseTime = item.GetBaseTime(),
                Delta = item.GetDelta(),
                CombinedTime = item.GetCombinedTime()
            };
        }

        public DomainModel.EntryTime ConvertToDomainModel(Model.EntryTimeDbItem dbItem)
        {
            if (dbItem == null)
            {
                return null;
            }
            // CombinedTime is written on save but not read back; the object is rebuilt from base
            // time and delta alone.
            var entry = new DomainModel.EntryTime(dbItem.LogBookEntryUuid, dbItem.BaseTime, dbItem.Delta);
            entry.SetId(dbItem.Id);

            return entry;
        }
    }
}
