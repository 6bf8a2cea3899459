/*
 * Adapts a list of logbook days into one flat list of rows, one row per day event, for an Android
 * list view. Count and the indexer both flatten the days' events in day order on every call, so a
 * position counts across days. GetView reuses or inflates a row and reuses the ViewHolder kept in
 * the row's tag. It then resets and refills the row's headers, detail cells and photo. The scroll
 * state set through SetScrollState decides, inside the holder, whether a photo loads now.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Views;
using Android.Widget;

using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.ObleVo.Android.Presentation.Logbook;

using AndroidLogBookEntryViewModel = Telvimex.AccuChekConnect.Presentation.LogBook.LogBookEntryViewModel;
using AndroidLogBookDayViewModel = Telvimex.AccuChekConnect.Presentation.LogBook.LogBookDayViewModel;
using AndroidDayEventViewModel = Telvimex.AccuChekConnect.Presentation.LogBook.DayEventViewModel;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook
{
	public class LogBookListAdapter : BaseAdapter<AndroidDayEventViewModel>
	{
		/// <summary>
		/// Run by the row's advisor button and passed unchanged to every ViewHolder this adapter
		/// creates.
		/// </summary>
		private readonly Action _getBolusAdvice;

		public List<AndroidLogBookDayViewModel> Days { get; set; }
		private Context Context { get; set; }
		private ScrollState ScrollState { get; set; }
		private IDisplayUnits DisplayUnits { get; set; }
		private IUserSettings UserSettings { get; set; }
		private IRecommendationStatusHelper RecommendationStatusHelper { get; set; }
		public LogBookFilterType Filter { get; set; }
		/// <summary>
		/// Set by the owner after construction; when true, each non-empty row gets home-screen date
		/// headers.
		/// </summary>
		public bool ViewIsForHomeScreen { get; set; }

		public LogBookListAdapter(Context context, IEnumerable<AndroidLogBookDayViewModel> days, IUserSettings userSettings, IRecommendationStatusHelper recommendationStatusHelper, Action getBolusAdvice, LogBookFilterType filter)
		{
			Context = context;
			Days = days.ToList();
			ViewIsForHomeScreen = false;
			DisplayUnits = userSettings;
			UserSettings = userSettings;
			RecommendationStatusHelper = recommendationStatusHelper;
			_getBolusAdvice = getBolusAdvice;
			Filter = filter;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Takes the first entry that has any pictures and lets the display helper choose among
		/// them by that entry's field order. It returns null when no entry has one, which makes the
		/// row clear its photo.
		/// </summary>
		private Picture GetPictureToDisplay(IEnumerable<AndroidLogBookEntryViewModel> entries)
		{
			foreach (AndroidLogBookEntryViewModel entry in entries)
			{
				if (entry.Data.Pictures.Any())
				{
					return LogBookEntryDisplayHelper.GetPictureToDisplay(entry.Data, entry.FieldOrder);
				}
			}
			return null;
		}

		public override int Count
		{
			get
			{
				return Days.SelectMany(day => day.Events).Count();
			}
		}

		public override AndroidDayEventViewModel this[int position]
		{
			get
			{
				return Days.SelectMany(d => d.Events).ElementAt(position);
			}
		}

		/// <summary>
		/// One row per day event: its headers, one detail cell per entry and the group's photo. A
		/// recycled row keeps its <see cref="ViewHolder"/> in its tag.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var row = convertView ?? LayoutInflater.From(Context).Inflate(Resource.Layout.logbook_list_row, parent, false);
			// A row with no holder in its tag gets one built and stored, so the row's child views
			// are looked up only once.
			var holder = row.Tag.ToNetObject<ViewHolder>();
			if (holder == null)
			{
				holder = new ViewHolder(row, Context, _getBolusAdvice);
				row.Tag = holder.ToJavaObject();
			}

			var dayEvent = this[position];
			var entries = dayEvent.Entries.ToList();
			holder.SetReferenceEntry(entries.FirstOrDefault());
			// Sizes the detail container to the entry count before the entries are handed to the
			// row view.
			holder.CreateEntryCells(position, entries.Count);
			((LogMealGroupView)row).AddLogbookListEntries(entries, Filter);

			holder.HandlebGEventHeaders(dayEvent.BgEventGroup);
			holder.HandleStructuredTestLabels(entries.Select(e => e.Data.StructuredTestType).FirstOrDefault(t => t != StructuredTestType.None));
			// Recommendation fields and day metrics are hidden on every bind, so a recycled row
			// carries none of them over from its previous position.
			holder.HideRecommendationFields();
			holder.HideDayMetrics();
			if (ViewIsForHomeScreen && entries.Any())
			{
				holder.SetHomeScreenHeaders(entries[0].Data.Timestamp, position);
			}

			holder.HandleGroupPhoto(ScrollState, GetPictureToDisplay(entries), Context);
			return row;
		}

		public void SetScrollState(ScrollState scrollState)
		{
			ScrollState = scrollState;
		}
	}
}
