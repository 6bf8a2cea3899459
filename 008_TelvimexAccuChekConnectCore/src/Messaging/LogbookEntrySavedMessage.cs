/*
 * A hub message whose Content is the saved entry, plus a MethodOfEntry that only the constructor
 * sets; the sender is a fixed string.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class LogbookEntrySavedMessage : TinyMessenger.GenericTinyMessage <LogBookEntry>
    {
        public MethodOfEntry Method { get; private set; }

        public LogbookEntrySavedMessage(LogBookEntry entry, MethodOfEntry method) : base("unnecessary", entry)
        {
            Method = method;
        }
    }
}
