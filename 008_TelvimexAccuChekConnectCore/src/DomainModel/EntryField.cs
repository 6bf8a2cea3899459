namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// A note, medication or health state of a logbook entry as a backup file lists it, keyed to the
    /// entry by id.
    /// </summary>
    public class EntryField
    {
        public enum EntryFieldType
        {
            Note,
            Medication,
            Healthstate
        }

        public EntryField(int id, int entryId, string value, DateTimeWrapper timeStamp, EntryFieldType type)
        {
            Id = id;
            EntryId = entryId;
            Value = value;
            TimeStamp = timeStamp;
            Type = type;
        }

        public int Id { get; private set; }
        public int EntryId { get; private set; }
        public string Value { get; private set; }
        public DateTimeWrapper TimeStamp { get; set; }
        public EntryFieldType Type { get; private set; }
    }
}
