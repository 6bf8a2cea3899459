namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    /// <summary>
    /// Notes StatementItem used by the FHIR clients like in the dump log, data transfer upload process.
    /// </summary>
    public class NotesWebItem
    {
        private readonly string _notes;

        private string _uuid;

        public NotesWebItem(string notes)
        {
            _notes = notes;
        }

        public virtual string GetNotes()
        {
            return _notes;
        }

        /// <summary>
        /// The identifier is derived from the base value, so it differs from the base value itself.
        /// GetUuid returns null until this runs.
        /// </summary>
        public virtual void SetUuid(string uuid)
        {
            _uuid = UUIDGenerator.GenerateNotesUUID(uuid);
        }

        public virtual string GetUuid()
        {
            return _uuid;
        }
    }
}
