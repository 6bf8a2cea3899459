/*
 * Builds entry view models, either blank for a new entry or wrapping an existing LogBookEntry.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public interface ILogBookEntryViewModelFactory
    {
        LogBookEntryViewModel CreateForNewEntry();
        LogBookEntryViewModel CreateForExistingEntry(LogBookEntry entry);
    }
}
