/*
 * A hub message carrying one logbook entry, read-only after construction; the constructor takes
 * the entry before the sender, unlike the other messages here.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class LogBookEntryDeletedMessage : TinyMessageBase
    {
        private readonly LogBookEntry _logBookEntry;

        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
        }

        public LogBookEntryDeletedMessage(LogBookEntry logBookEntry, object sender) : base(sender)
        {
            _logBookEntry = logBookEntry;
        }
    }
}
