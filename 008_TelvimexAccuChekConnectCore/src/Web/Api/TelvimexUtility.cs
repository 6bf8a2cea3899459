/*
 * Static helpers that turn logbook and profile objects into the serialized request types, format
 * dates with zone offsets, and build placeholder logbook entries. The lookup maps from display
 * names to fixed identifier strings are rebuilt on every call. GetCtTestFromPair calls
 * GetResultReferenceFromMeasurement for each side of a MeasurementPair, and FormatTheDate relies
 * on FormatTheDateWithTimeZone and FormatTimeZoneToString. GenerateDummyLogbookForDelete fills
 * every part of an entry with a placeholder, while GenerateDummyLogbookForUpdate fills only the
 * parts a given entry lacks and pads its medications up to MaxNumberOfMedicationsAllowed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Telvimex.AccuChekConnect.Core.Web.LogbookEntry;
using Telvimex.AccuChekConnect.Core.Web.Model;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	public class TelvimexUtility
	{
		/// <summary>
		/// Placeholder entries always carry this many medication slots in total.
		/// </summary>
		public const int MaxNumberOfMedicationsAllowed = 20;

		/// <summary>
		/// Guid.Parse runs once during static initialization, and each read of the property returns
		/// that same value.
		/// </summary>
		public static Guid ExerciseNamespaceId { get; } = Guid.Parse("138be1c9-0789-4742-94ad-ba9baba6c763");

		public static Guid HealthStateNamespaceId { get; } = Guid.Parse("8516255e-779b-4877-af64-05ed6db2c3ef");

		public static Guid MedicationNamespaceId { get; } = Guid.Parse("508b88b6-3d6f-4b9d-a8fa-ac1d07805df8");

		/// <summary>
		/// Each call returns a new Dictionary, so a caller may add or remove keys without affecting
		/// other callers. Keys use the default case-sensitive comparer, so "happy" finds nothing.
		/// </summary>
		public static IDictionary<string, string> CreateEmotionalStateMap()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary["Happy"] = "04FA47D895C54ABBA716AD8B9C1EA001";
			dictionary["Sad"] = "FCF702D502F0484A91C39DC47F00B793";
			dictionary["Confused"] = "10D36B45504E4D91A47168A984317213";
			dictionary["Guided"] = "999E979DF7004EBA9670E82072B91CF1";
			dictionary["Scared"] = "5AC54D9E3DF0407699172641849B06B1";
			dictionary["Calm"] = "31F9BF692FC944B796C3EA491BA5D3F9";
			dictionary["Supported"] = "63AF26C77B474A1EB49B33DB9124F095";
			dictionary["Frustrated"] = "E9FD8102AB7845939FC7FD3187B6AF1B";
			dictionary["Worried"] = "3170BD4200A7409086A6B85918D02155";
			dictionary["Positive"] = "7A638D36DFA5405D96103EA470322A24";
			return dictionary;
		}

		/// <summary>
		/// Builds a fresh map on each call. The key "Weight Lifting" contains a space and must be
		/// matched exactly.
		/// </summary>
		public static IDictionary<string, string> CreateExerciseTypeMap()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary["None"] = "4EC7FCD3735140EBA8043807051A0E14";
			dictionary["Walking"] = "4E80D1772BE14391A62E8580C587EB4C";
			dictionary["Running"] = "0FC104CC521E4750A5840DB086FB9F2E";
			dictionary["Swimming"] = "D1A7396047354C3F850C994D426496E4";
			dictionary["Bicycling"] = "EC982D5A0A2C4322B892F5720406C9B5";
			dictionary["Weight Lifting"] = "A840B2BC821146FAB8BD47806912208E";
			return dictionary;
		}

		/// <summary>
		/// Fresh three-key map per call, looked up case-sensitively like the other maps.
		/// </summary>
		public static IDictionary<string, string> CreateHealthStateMap()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary["Illness"] = "97AB56BDF0504B519C937017A7CDB1A6";
			dictionary["Stress"] = "A7868DBE8762452CB29FEAB0D052D417";
			dictionary["Premenstrual"] = "FDCFF2A793B84972B28C08DBAEF4E2AF";
			return dictionary;
		}

		/// <summary>
		/// Fresh two-key map per call; lookups must use the key strings exactly as written here.
		/// </summary>
		public static IDictionary<string, string> CreateMedicationsMap()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary["Asprin"] = "CBAD48487C504FF789C10BEBDC236DA5";
			dictionary["Acetaminophen"] = "EE245B561D6645C59098A18D280E5BB6";
			return dictionary;
		}

		/// <summary>
		/// Only creates the exception and leaves throwing it to the caller. Both arguments pass
		/// unchanged to the two-argument constructor.
		/// </summary>
		public static TelvimexWebException GetTelvimexWebException(int error, string msg)
		{
			return new TelvimexWebException(error, msg);
		}

		/// <summary>
		/// A null list gives null rather than an empty sequence, so callers must check for null.
		/// Otherwise the result is a fully built List in the same order as the source segments.
		/// </summary>
		public static IEnumerable<et_ProfileSegment> GetTProfileSegments(DataProfile.ProfileSegmentsList profileSegmentsList)
		{
			if (profileSegmentsList == null)
			{
				return null;
			}
			List<et_ProfileSegment> list = new List<et_ProfileSegment>();
			foreach (ProfileSegment profileSegment in profileSegmentsList.GetProfileSegment())
			{
				// The explicit double-to-decimal conversion throws OverflowException for NaN,
				// infinity or a magnitude beyond the decimal range. An ordinary value such as 1.25
				// becomes 1.25m.
				double dataValue = profileSegment.GetDataValue();
				et_ProfileSegment item = new et_ProfileSegment
				{
					StartOffset = profileSegment.GetStartOffset(),
					DataValue = (decimal) dataValue
				};
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// A null entry still yields a reference: its Extension is the empty string and its Root is
		/// the given root, used unchanged.
		/// </summary>
		public static ct_Reference GetResultReferenceFromMeasurement(LogBookEntryWebItem logbookEntry, string root)
		{
			string extension = string.Empty;
			if (logbookEntry != null)
			{
				extension = logbookEntry.GetUuid();
			}
			return new ct_Reference
			{
				Extension = extension,
				Root = root
			};
		}

		/// <summary>
		/// pair and its time must not be null, but either measurement may be. A missing side leaves
		/// Before or After null instead of producing an empty reference, so a pair with only an
		/// after entry gives Before = null and an After that points at that entry's uuid.
		/// </summary>
		public static ct_TestEvent GetCtTestFromPair(MeasurementPair pair, string root)
		{
			ct_ResultReference reference = null;
			ct_ResultReference reference2 = null;
			if (pair.GetBeforeMeasurement() != null)
			{
				reference = new ct_ResultReference
				{
					ResultReference = GetResultReferenceFromMeasurement(pair.GetBeforeMeasurement(), root)
				};
			}
			if (pair.GetAfterMeasurement() != null)
			{
				reference2 = new ct_ResultReference
				{
					ResultReference = GetResultReferenceFromMeasurement(pair.GetAfterMeasurement(), root)
				};
			}
			// EventDateTime takes the wrapper's ZonedDateTime as it is, without the zone
			// conversion that FormatTheDate applies.
			return new ct_TestEvent
			{
				EventDateTime = pair.GetTime().ZonedDateTime,
				Before = reference,
				After = reference2
			};
		}

		/// <summary>
		/// Converts the date into the given zone, writes it with the invariant culture, and appends
		/// the zone's UTC offset for that moment. Example: a zoned time of 14:05:09 in a zone at
		/// UTC+1 ends in "T14:05:09+01:00".
		/// </summary>
		public static t_DateTime FormatTheDate(DateTimeWrapper date, TimeZoneId timeZone)
		{
			DateTime time = FormatTheDateWithTimeZone(date, timeZone);
			// The offset is requested for the converted time, not the original one, and the date
			// text and the offset are joined with no separator.
			string item = time.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + FormatTimeZoneToString(timeZone.GetUtcOffset(time));
			t_DateTime result = new t_DateTime();
			// Items and ItemsElementName are parallel one-element arrays. The name at an index
			// tells the serializer which choice the item at the same index is, so the two must
			// always be changed together.
			result.Items = new object[]
			{
				item
			};
			result.ItemsElementName = new ItemsChoiceType[]
			{
				ItemsChoiceType.DateTime
			};
			return result;
		}

		/// <summary>
		/// Returns the ZonedDateTime of the wrapper after ToTimeZone; FormatTheDate uses this value
		/// both for the text and for the offset lookup.
		/// </summary>
		public static DateTime FormatTheDateWithTimeZone(DateTimeWrapper date, TimeZoneId timeZone)
		{
			return date.ToTimeZone(timeZone).ZonedDateTime;
		}

		/// <summary>
		/// No culture is passed here, so the month abbreviation from MMM follows the current
		/// culture.
		/// </summary>
		public static string FormatTheDateToString(DateTimeWrapper date, TimeZoneId timeZone)
		{
			return date.ToTimeZone(timeZone).ZonedDateTime.ToString("dd MMM yyyy zzz");
		}

		/// <summary>
		/// Non-negative offsets get a "+" sign and negative ones a single "-" sign; the hours and
		/// minutes are written without a sign.
		/// </summary>
		public static string FormatTimeZoneToString(TimeSpan offset)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// The test is >= 0, so a zero offset is written as "+00:00".
			if (offset.Ticks >= 0L)
			{
				stringBuilder.Append("+");
			}
			else
			{
				stringBuilder.Append("-");
			}
			// Example: an offset of -3:30 gives Hours -3 and Minutes -30, which produces
			// "-03:30".
			stringBuilder.Append(System.Math.Abs(offset.Hours).ToString("00"));
			stringBuilder.Append(":");
			stringBuilder.Append(System.Math.Abs(offset.Minutes).ToString("00"));
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns the current moment on every call; nothing is cached.
		/// </summary>
		public static DateTimeWrapper GenerateCalendarObject()
		{
			return DateTimeWrapper.Now;
		}

		/// <summary>
		/// Every part gets a placeholder from the GetDummy helpers, including
		/// MaxNumberOfMedicationsAllowed medications, and the uuid is the only value the caller
		/// supplies.
		/// </summary>
		public static LogBookEntryWebItem GenerateDummyLogbookForDelete(string uuid)
		{
			BG fbg = GetDummyBg();
			BloodPressureWebItem bloodPressure = GetDummyBloodPressure();
			Weight weight = GetDummyWeight();
			MealWebItem meal = GetDummyMeal();
			Exercise exercise = GetDummyExercise();
			AdviceInformation dummyAdviceInfo = GetDummyAdviceInfo();
			InsulinWebItem insulin = GetDummyInsulin();
			List<HealthState> healthStatus = GetDummyHealthState();
			NotesWebItem notes = GetDummyNotes();
			List<MedicationWebItem> medications = GetDummyMedications();
			// Passes false where GenerateDummyLogbookForUpdate passes true. The trailing string is
			// a separate read of the current time, written as milliseconds since 1970 in decimal.
			return new LogBookEntryWebItem(DateTimeWrapper.Now, fbg, meal, weight, exercise, bloodPressure, insulin, medications, TimeZoneId.Local, uuid, dummyAdviceInfo, null, null, null, false, healthStatus, notes, "234", DateTimeWrapper.Now.TimeInMillisSinceJan1970.ToString(), null);
		}

		/// <summary>
		/// Placeholder BG with a zero value; the remaining qualifiers are fixed enum choices.
		/// </summary>
		private static BG GetDummyBg()
		{
			return new BG(e_ResultQualifier.cdfresqtimingother, decimal.Zero, BG.EEmotionalState.Calm, e_ResultQualifier.cdfresqstateenergyhigh, EControlIndicator.None);
		}

		private static BloodPressureWebItem GetDummyBloodPressure()
		{
			return new BloodPressureWebItem(decimal.Zero, decimal.Zero);
		}

		private static Weight GetDummyWeight()
		{
			return new Weight(decimal.Zero);
		}

		private static MealWebItem GetDummyMeal()
		{
			return new MealWebItem(MealWebItem.EMealSize.None);
		}

		/// <summary>
		/// Null, zero and None for every part of the exercise.
		/// </summary>
		private static Exercise GetDummyExercise()
		{
			return new Exercise(Exercise.EExercise.None, null, 0, LogBookEntryWebItem.EIntensity.None);
		}

		/// <summary>
		/// All three bolus parts carry the text "0.0" with the Standard type, and the total is
		/// marked Accepted. All three setters run before the return, so the object is complete when
		/// handed out.
		/// </summary>
		private static AdviceInformation GetDummyAdviceInfo()
		{
			AdviceInformation adviceInformation = new AdviceInformation();
			BGCorrectBolus bGCorrectBolus = new BGCorrectBolus("0.0", EBolusType.Standard);
			MealCorrectionBolus mealCorrectionBolus = new MealCorrectionBolus("0.0", EBolusType.Standard);
			TotalAdvicedBolus totalAdvicedBolus = new TotalAdvicedBolus("0.0", EBolusAdviceAction.Accepted, EBolusType.Standard);
			adviceInformation.SetBgCorrectBolus(bGCorrectBolus);
			adviceInformation.SetMealCorrectionBolus(mealCorrectionBolus);
			adviceInformation.SetTotalAdvicedBolus(totalAdvicedBolus);
			return adviceInformation;
		}

		private static InsulinWebItem GetDummyInsulin()
		{
			// Insulin id 0 is resolved through ForInsulinId, so this placeholder depends on what
			// that method returns for 0.
			return new InsulinWebItem(decimal.Zero, 0, e_SlotType.cdfslot01, InsulinWebItem.EPredifinedMedication.ForInsulinId(0), null);
		}

		/// <summary>
		/// A one-element list holding Illness with a null second argument, not an empty list.
		/// </summary>
		private static List<HealthState> GetDummyHealthState()
		{
			List<HealthState> list = new List<HealthState>();
			HealthState item = new HealthState(HealthState.EHealthStates.Illness, null);
			list.Add(item);
			return list;
		}

		/// <summary>
		/// Always exactly MaxNumberOfMedicationsAllowed (20) separate instances, one per slot.
		/// </summary>
		private static List<MedicationWebItem> GetDummyMedications()
		{
			List<MedicationWebItem> list = new List<MedicationWebItem>();
			for (int index = 0; index < MaxNumberOfMedicationsAllowed; index++)
			{
				MedicationWebItem medicationWebItem = new MedicationWebItem(MedicationWebItem.EMedicationDetails.Asprin, null);
				list.Add(medicationWebItem);
			}
			return list;
		}

		private static NotesWebItem GetDummyNotes()
		{
			return new NotesWebItem("notes");
		}

		/// <summary>
		/// Builds medicsCount placeholders. A count of zero or less gives an empty list, because
		/// the loop condition fails at once.
		/// </summary>
		private static List<MedicationWebItem> GenerateMedicationsForDeletion(int medicsCount)
		{
			List<MedicationWebItem> list = new List<MedicationWebItem>();
			for (int index = 0; index < medicsCount; index++)
			{
				MedicationWebItem medicationWebItem = new MedicationWebItem(MedicationWebItem.EMedicationDetails.Asprin, null);
				list.Add(medicationWebItem);
			}
			return list;
		}

		/// <summary>
		/// logbook must not be null. Each part the entry lacks gets a placeholder, and each part it
		/// already has is passed as null, so the result holds only the gaps. Medications are
		/// handled differently: a list is always passed, with 20 placeholders when the entry has
		/// none, or enough to bring its count up to 20.
		/// </summary>
		public static LogBookEntryWebItem GenerateDummyLogbookForUpdate(LogBookEntryWebItem logbook)
		{
			BG fbg = null;
			MealWebItem meal = null;
			BloodPressureWebItem bloodPressure = null;
			Weight weight = null;
			List<MedicationWebItem> medications;
			AdviceInformation adviceInformation = null;
			List<HealthState> healthStatus = null;
			NotesWebItem notes = null;
			Exercise exercise = null;
			InsulinWebItem insulin = null;
			if (logbook.GetBg() == null)
			{
				fbg = GetDummyBg();
			}
			if (logbook.GetBloodPressure() == null)
			{
				bloodPressure = GetDummyBloodPressure();
			}
			if (logbook.GetMedicationDetails() == null)
			{
				medications = GetDummyMedications();
			}
			else
			{
				// Example: an entry with 3 medications gives 20 - 3 = 17 placeholders. With 20 or
				// more, the count is zero or negative and the list is empty.
				int count = logbook.GetMedicationDetails().Count;
				medications = GenerateMedicationsForDeletion(MaxNumberOfMedicationsAllowed - count);
			}
			if (logbook.GetWeight() == null)
			{
				weight = GetDummyWeight();
			}
			if (logbook.GetNotes() == null)
			{
				notes = GetDummyNotes();
			}
			if (logbook.GetExercise() == null)
			{
				exercise = GetDummyExercise();
			}
			if (logbook.GetAdviceInformation() == null)
			{
				adviceInformation = GetDummyAdviceInfo();
			}
			if (logbook.GetInsulin() == null)
			{
				insulin = GetDummyInsulin();
			}
			if (logbook.GetMeal() == null)
			{
				meal = GetDummyMeal();
			}
			if (logbook.GetHealthStatus() == null)
			{
				healthStatus = GetDummyHealthState();
			}
			// Keeps the source uuid, so the result refers to the same entry. Unlike the delete
			// variant, the flag is true and the trailing string is the wrapper's text form.
			return new LogBookEntryWebItem(DateTimeWrapper.Now, fbg, meal, weight, exercise, bloodPressure, insulin, medications, TimeZoneId.Local, logbook.GetUuid(), adviceInformation, null, null, null, true, healthStatus, notes, "234", DateTimeWrapper.Now + string.Empty, null);
		}
	}
}
