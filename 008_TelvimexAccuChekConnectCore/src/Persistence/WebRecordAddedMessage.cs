/*
 * Message with no payload, published after WebRecordRepository saves records.
 */
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
	public class WebRecordAddedMessage : TinyMessageBase
    {
		public WebRecordAddedMessage(object sender) : base(sender)
		{
		}
    }
}
