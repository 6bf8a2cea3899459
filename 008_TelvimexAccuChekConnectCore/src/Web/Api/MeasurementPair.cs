/*
 * Immutable record of one time plus an optional before and an optional after logbook entry.
 * GetCtTestFromPair in TelvimexUtility reads all three, and either entry may be null.
 */
using Telvimex.AccuChekConnect.Core.Web.LogbookEntry;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class MeasurementPair
	{
		private readonly DateTimeWrapper time;
		private readonly LogBookEntryWebItem before;
		private readonly LogBookEntryWebItem after;

		public MeasurementPair(DateTimeWrapper time, LogBookEntryWebItem before, LogBookEntryWebItem after)
		{
			this.time = time;
			this.before = before;
			this.after = after;
		}

		public virtual LogBookEntryWebItem GetBeforeMeasurement()
		{
			return before;
		}

		public virtual LogBookEntryWebItem GetAfterMeasurement()
		{
			return after;
		}

		public virtual DateTimeWrapper GetTime()
		{
			return time;
		}
	}
}
