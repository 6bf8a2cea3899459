/*
 * Holds a data-entry mode together with the log book entry it applies to; both are fixed at
 * construction and exposed read-only.
 */
namespace Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels
{
    using Core.DomainModel;

    public class EditEntryData
    {
        private readonly DataEntryMode _dataEntryMode;
        private readonly LogBookEntry _logBookEntry;

        public DataEntryMode Mode
        {
            get { return _dataEntryMode; }
        }

        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
        }

        /// <summary>
        /// Neither argument is checked, so a null entry is stored as given.
        /// </summary>
        public EditEntryData(DataEntryMode mode, LogBookEntry logBookEntry)
        {
            _dataEntryMode = mode;
            _logBookEntry = logBookEntry;
        }
    }
}
