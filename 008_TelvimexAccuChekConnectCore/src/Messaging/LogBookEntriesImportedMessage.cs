/*
 * A hub message whose content is a sequence of strings; the sender is a fixed string, so
 * publishers pass only the content.
 */
using System.Collections.Generic;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class LogBookEntriesImportedMessage : GenericTinyMessage<IEnumerable<string>>
    {
        public LogBookEntriesImportedMessage(IEnumerable<string> content)
            : base("NotUsed", content)
        {
        }
    }
}
