using System.Collections.Generic;

using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	/// <summary>
	/// Represents a three-day profile structured test. The constructor passes the common fields to
	/// the base and sets the day list through SetDays, which can later replace that list by
	/// reference.
	/// </summary>
	public class ThreeDayProfile : StructuredTest
	{
		public List<Day> GetDays ()
		{
			return _days;
		}

		public void SetDays (List<Day> days)
		{
			this._days = days;
		}

		private List<Day> _days;

		public ThreeDayProfile (string uuid, DateTimeWrapper startDate, e_ReminderType reminderType, EStructuredTestType? type,
			e_TestStatus status, e_EventType1? eventType, List<Day> days) : base(uuid, startDate, reminderType, type, status, eventType)
		{
			SetDays(days);
		}
	}
}
