/*
 * Backs a report table of paired before and after blood glucose readings over seven days for one
 * structured test. The constructor snapshots the user's column order and builds the statistics
 * object and two click commands. SetData must run before the table is shown: it stores the test,
 * hands it to the statistics, builds the day pairs, works out which optional columns have any
 * data, and moves the column matching the test's event to the front. A click on a table cell
 * either opens the existing entry in the logbook or starts a new entry for the slot, tagged with a
 * BgEvent derived from the test's event type and subtype.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
	public class TestingInPairsTableViewModel : ScreenViewModel
	{
		private readonly IUserSettings _userSettings;
		private readonly IBgRangeCalculator _bgRangeCalculator;
		/// <summary>
		/// Reordered on every SetData call, starting from the order left by the previous call
		/// rather than from the settings.
		/// </summary>
		public LogBookEntryField[] ColumnOrderList;
		private readonly IStructuredTestingNavigator _structuredTestingNavigator;


		public TipTest Test { get; private set; }
		public TipTestStatistics TipTestStatistics { get; }
		public List<TipEntryPair> TipEntryPairs { get; private set; }
		public bool HasMealMetricColumn { get; private set; }
		public bool HasMedicationsColumn { get; private set; }
		public bool HasEnergyLevelColumn { get; private set; }
		public bool HasWeightColumn { get; private set; }
		public bool HasBloodPressureColumn { get; private set; }
		public bool HasHealthEventsColumn { get; private set; }
		public bool HasInsulinColumn { get; private set; }
		public bool HasExerciseColumn { get; private set; }
		public bool HasNotesColumn { get; private set; }

		/// <summary>
		/// These unit properties read the settings on each access, so they follow changes made
		/// after construction.
		/// </summary>
		public BloodGlucoseUnit BgUnit { get { return _userSettings.BgUnit; } }
		public BloodPressureUnit BloodPressureUnit { get { return _userSettings.BloodPressureUnit; } }
		public WeightUnit WeightUnit { get { return _userSettings.WeightUnit; } }
		public CalorieUnit CalorieUnit { get { return _userSettings.CalorieUnit; } }
		public CarbUnit CarbUnit { get { return _userSettings.CarbUnit; } }

		public ICommand OnPreEventClicked { get; private set; }
		public ICommand OnPostEventClicked { get; private set; }

		public TestingInPairsTableViewModel(IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator, IStructuredTestingNavigator structuredTestingNavigator)
		{
			_userSettings = userSettings;
			_bgRangeCalculator = bgRangeCalculator;
			_structuredTestingNavigator = structuredTestingNavigator;
			TipTestStatistics = new TipTestStatistics(_userSettings, _bgRangeCalculator);

			// ToArray makes this view model's own array, so reordering it leaves the settings
			// sequence alone.
			ColumnOrderList = _userSettings.LogBookEntryFieldOrder.ToArray();

			OnPreEventClicked = new DelegateCommand<LogBookEntry>(PreEventClicked, null);
			OnPostEventClicked = new DelegateCommand<LogBookEntry>(PostEventClicked, null);
		}

		/// <summary>
		/// Test is assigned first because each of the three following steps reads it.
		/// </summary>
		public void SetData(TipTest test)
		{
			Test = test;
			TipTestStatistics.TipTest = Test;
			SetTipEntries();
			SetColumnVisibilities();
			SetColumnOrder();
		}

		private void SetColumnOrder()
		{
			LogBookEntryField firstColumn;

			var type = Test.GetEventType();
			if (type.HasValue)
			{
				switch (type.GetValueOrDefault())
				{
					case StructuredTestEventType.Meal:
						var subType = Test.GetEventSubtype();
						// The subtype is compared with a localized resource string. Bedtime puts
						// the glucose column first, and any other meal subtype puts the expanded
						// meal column first.
						firstColumn = subType.Equals(AppResources.LogbookEntryMealAddEvent_Bedtime) ? LogBookEntryField.BgMealMetric : LogBookEntryField.MealExpand;
						break;
					case StructuredTestEventType.Insulin:
						firstColumn = LogBookEntryField.Insulin;
						break;
					case StructuredTestEventType.Exercise:
						firstColumn = LogBookEntryField.Exercise;
						break;
					default:
						firstColumn = LogBookEntryField.BgMealMetric; // AKA Bedtime
						break;
				}
			}
			else
			{
				firstColumn = LogBookEntryField.BgMealMetric;
			}

			// OrderBy is stable, so only the chosen column moves. For example, [Insulin,
			// MealExpand, Exercise] with Exercise chosen becomes [Exercise, Insulin, MealExpand].
			// If the column is absent, the order is unchanged.
			ColumnOrderList = ColumnOrderList.OrderBy(c => c == firstColumn ? -1 : 0).ToArray<LogBookEntryField>();
		}

		public virtual BgRange GetRange(LogBookEntry entry)
		{
			return GetRange(entry.BgValue);
		}

		public virtual BgRange GetRange(BgValue bgValue)
		{
			// An entry with no reading gets BgRange.Na without calling the calculator.
			if (!bgValue.HasBgValue)
			{
				return BgRange.Na;
			}

			return _bgRangeCalculator.CalculateTargetRange(bgValue.DomainValue);
		}

		private void SetTipEntries()
		{
			TipEntryPairs = new List<TipEntryPair>();
			const int numTipEntryPairs = 7;
			// Builds pairs for days one through seven, with day one first. The click handlers
			// treat a null entry as an empty cell.
			for (var daysAgo = 1; daysAgo <= numTipEntryPairs; daysAgo++)
			{
				TipEntryPairs.Add(new TipEntryPair(Test.GetPreEventEntryForDay(daysAgo), Test.GetPostEventEntryForDay(daysAgo)));
			}
		}

		private void SetColumnVisibilities()
		{
			// The entries are materialized once, because nine checks follow. If there are no
			// entries, every column flag ends up false.
			var entries = Test.GetAllEntries().ToList();

			HasMealMetricColumn = entries.Any(e => e.Meal.HasValue());
			HasEnergyLevelColumn = entries.Any(e => e.EnergyLevelType != EnergyLevelType.NotSet);
			HasExerciseColumn = entries.Any(e => e.Exercise != null);
			// The insulin column counts as present only when an entry's insulin has a slot id.
			HasInsulinColumn = entries.Any(e => e.Insulin.SlotId != null);
			HasMedicationsColumn = entries.Any(e => e.Medications.Any());
			HasHealthEventsColumn = entries.Any(e => e.HealthEvents.Any());
			HasBloodPressureColumn = entries.Any(e => e.BloodPressure != null);
			HasWeightColumn = entries.Any(e => e.Weight != null);
			HasNotesColumn = entries.Any(e => e.Notes.Any());
		}

		private void PreEventClicked(LogBookEntry preEntry)
		{
			// A null entry means the pre-event cell is empty, so the navigator starts a new entry.
			// Otherwise it opens the logbook at that entry's id.
			if (preEntry == null)
			{
				_structuredTestingNavigator.AddEntry(GetBgEventForCurrentType(true));
			}
			else
			{
				_structuredTestingNavigator.ShowLogBook(preEntry.Id);
			}
		}

		private void PostEventClicked(LogBookEntry postEntry)
		{
			// This mirrors PreEventClicked for the post-event cell, passing false so the new entry
			// gets the after-event BgEvent.
			if (postEntry == null)
			{
				_structuredTestingNavigator.AddEntry(GetBgEventForCurrentType(false));
			}
			else
			{
				_structuredTestingNavigator.ShowLogBook(postEntry.Id);
			}
		}

		/// <summary>
		/// Maps the test's event to the BgEvent for a new reading. A Bedtime test pairs Bedtime
		/// before with Fasting after. An unmatched meal subtype, an unlisted type, or a missing
		/// type all yield BgEvent.None.
		/// </summary>
		private BgEvent GetBgEventForCurrentType(bool isPreEvent)
		{
			var type = Test.GetEventType();
			if (type.HasValue)
			{
				switch (type.GetValueOrDefault())
				{
					case StructuredTestEventType.Meal:
						var subType = Test.GetEventSubtype();
						if (subType.Equals(AppResources.LogbookEntryMealAddEvent_Breakfast))
						{
							return isPreEvent ? BgEvent.BreakfastPre : BgEvent.BreakfastPost;
						}
						if (subType.Equals(AppResources.LogbookEntryMealAddEvent_Lunch))
						{
							return isPreEvent ? BgEvent.LunchPre : BgEvent.LunchPost;
						}
						if (subType.Equals(AppResources.LogbookEntryMealAddEvent_Dinner))
						{
							return isPreEvent ? BgEvent.DinnerPre : BgEvent.DinnerPost;
						}
						if (subType.Equals(AppResources.LogbookEntryMealAddEvent_Bedtime))
						{
							return isPreEvent ? BgEvent.Bedtime : BgEvent.Fasting;
						}
						return BgEvent.None;
					case StructuredTestEventType.Insulin:
						return isPreEvent ? BgEvent.BeforeInsulin : BgEvent.AfterInsulin;
					case StructuredTestEventType.Medication:
						return isPreEvent ? BgEvent.BeforeMedication : BgEvent.AfterMedication;
					case StructuredTestEventType.Snack:
						return isPreEvent ? BgEvent.BeforeSnack : BgEvent.AfterSnack;
					case StructuredTestEventType.Exercise:
						return isPreEvent ? BgEvent.BeforeExercise : BgEvent.AfterExercise;
					default:
						return BgEvent.None;
				}
			}
			return BgEvent.None;
		}
	}
}
