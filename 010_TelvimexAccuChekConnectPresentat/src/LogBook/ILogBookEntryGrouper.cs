/*
 * Turns a sequence of log book entries into day view models for the home screen.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public interface ILogBookEntryGrouper
    {
        IEnumerable<LogBookDayViewModel> GroupForHomeScreen(IEnumerable<LogBookEntry> entries);
    }
}
