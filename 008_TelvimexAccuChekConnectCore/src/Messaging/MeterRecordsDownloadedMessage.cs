/*
 * TinyMessenger message carrying a downloaded Bg and its log book entry uuid; the private setters
 * fix both at construction.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
	public class MeterRecordsDownloadedMessage : TinyMessenger.TinyMessageBase
	{
		public string LogBookEntryUuid { 
			get;
			private set;
		}

		public Bg Bg { 
			get;
			private set;
		}

		/// <summary>
		/// Leaves both properties at their default values.
		/// </summary>
		public MeterRecordsDownloadedMessage() : this(default(Bg), default(string))
		{
		}

		/// <summary>
		/// Passes an empty string to the base constructor.
		/// </summary>
		public MeterRecordsDownloadedMessage(Bg bg, string logBookEntryUuid) : base(string.Empty)
		{
			Bg = bg;
			LogBookEntryUuid = logBookEntryUuid;
		}
	}
}
