using System;

using Telvimex.AccuChekConnect.Core.Web.Model;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	/// <summary>
	/// Represents a pair-testing structured test. It passes the common fields to StructuredTest and
	/// stores the pairs, event subtype, three response strings and an optional bG threshold, each
	/// returned unchanged by its getter.
	/// </summary>
	public class TestingInPairs : StructuredTest
	{
		private readonly List<Pair> _pairs;
		private readonly string _eventSubtype;
		private readonly string _response1, _response2, _response3;
		/// <summary>
		/// A null threshold is stored and returned as is; no default is applied.
		/// </summary>
		private readonly decimal? _bgThreshold;

		public TestingInPairs (
			string uuid,
			DateTimeWrapper startDate,
			e_ReminderType reminderType,
			EStructuredTestType? type,
			e_TestStatus status,
			e_EventType1? eventType,
			List<Pair> pairs,
			string eventSubtype,
			string response1,
			string response2,
			string response3,
			decimal? bgThreshold) : base(uuid, startDate, reminderType, type, status, eventType)
		{
			// The list is kept by reference. GetPairs returns this same instance, so changes made
			// by a caller are visible to every holder of this object.
			_pairs = pairs;
			_eventSubtype = eventSubtype;

			_response1 = response1;
			_response2 = response2;
			_response3 = response3;

			_bgThreshold = bgThreshold;
		}

		public virtual List<Pair> GetPairs ()
		{
			return _pairs;
		}

		public virtual String GetEventSubtype ()
		{
			return _eventSubtype;
		}

		public virtual String GetResponse1 ()
		{
			return _response1;
		}

		public virtual String GetResponse2 ()
		{
			return _response2;
		}

		public virtual String GetResponse3 ()
		{
			return _response3;
		}

		public virtual decimal? GetBgThreshold ()
		{
			return _bgThreshold;
		}

	}
}
