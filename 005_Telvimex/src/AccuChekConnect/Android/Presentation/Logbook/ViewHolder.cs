/*
 * Binds one logbook row's child views and keeps the per-row state that must survive recycling.
 * Detail cells form a pool: the first three are created up front and are only hidden or shown,
 * while cells past three are added and removed. As a result, the child count always equals the
 * larger of three and the visible count. Header methods set both text and visibility, so a reused
 * row shows nothing stale. Group photos load asynchronously, and a new load cancels the previous
 * one. Recommendation entries start a countdown through InnerCounter, which updates the time label
 * every second and calls the stored callback when it ends.
 */
using System;
using System.Globalization;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;


using Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.LogBook;

using AndroidLogBookEntryViewModel = Telvimex.AccuChekConnect.Presentation.LogBook.LogBookEntryViewModel;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook
{
	public class ViewHolder
	{
		private LinearLayout _advisorSection;
		private TextView _topLeftHeader;
		private TextView _topRightHeader;
		private TextView _middleRightHeader;
		private TextView _bottomRightHeader;
		private TextView _bottomLeftHeader;
		private LinearLayout _notVerifiedSection;
		private ImageView _verifyButton;
		private ImageView _mealPhoto;
		private AsyncTask _photoTask;
		private LinearLayout _detailsContainer;
		/// <summary>
		/// Last picture this row started loading, so rebinding the same picture while idle doesn't
		/// load it again.
		/// </summary>
		private Picture _entryPicture;
		/// <summary>
		/// Number of detail cells counted as shown; CreateEntryCells keeps it equal to the size
		/// last requested.
		/// </summary>
		private int _visibleCells;
		private Context _context;

		/// <summary>
		/// Cells at indices below this are never removed, only hidden, so the container keeps at
		/// least this many children.
		/// </summary>
		private const int DefaultChildCount = 3;
		private CountDownTimer _mTimer;
		private TextView _timeLeft;
		private ImageView _advisorButton;
		private LinearLayout _photoGutter;
		private readonly Action _getBolusAdvice;
		private AndroidLogBookEntryViewModel _referenceEntry;
		/// <summary>
		/// Set by HandleRecommendationEntry and called by the countdown when it finishes.
		/// </summary>
		private Action _onTimerFinishedCallback;

		public ViewHolder(View rowView, Context context, Action getBolusAdvice)
		{
			_topLeftHeader = rowView.FindViewById<TextView> (Resource.Id.topLeftHeader);
			_topRightHeader = rowView.FindViewById<TextView> (Resource.Id.topRightHeader);
			_middleRightHeader = rowView.FindViewById<TextView> (Resource.Id.middleRightHeader);
			_bottomRightHeader = rowView.FindViewById<TextView> (Resource.Id.bottomMiddleHeader);
			_bottomLeftHeader = rowView.FindViewById<TextView>(Resource.Id.bottomLeftHeader);

			_photoGutter = rowView.FindViewById<LinearLayout> (Resource.Id.mealPhotoGutter);
			_mealPhoto = rowView.FindViewById<ImageView> (Resource.Id.mealPhoto);

			_detailsContainer = rowView.FindViewById<LinearLayout> (Resource.Id.LogMealGroupViewContainer);

			_advisorSection = rowView.FindViewById<LinearLayout>(Resource.Id.advisorContainer);
			_notVerifiedSection = rowView.FindViewById<LinearLayout>(Resource.Id.notVerifiedContainer);

			_advisorButton = rowView.FindViewById<ImageView> (Resource.Id.advisorButton);
			_verifyButton = rowView.FindViewById<ImageView> (Resource.Id.buttonVerifyRecommendation);
			_timeLeft = rowView.FindViewById<TextView> (Resource.Id.timeLeft);

			_context = context;
			_getBolusAdvice = getBolusAdvice;

			_advisorButton.Click += AdvisorButton_Click;
			_verifyButton.Click += VerifyButton_Click;

			for (int i = 0; i < DefaultChildCount; i++)
			{
				View newCell = new LogBookRowDetailView(_context);
				_detailsContainer.AddView(newCell);
			}

			_visibleCells = DefaultChildCount;
		}

		public void SetReferenceEntry(AndroidLogBookEntryViewModel entry)
		{
			_referenceEntry = entry;
		}

		private void VerifyButton_Click(object sender, EventArgs e)
		{
			// Edits the entry set by the latest bind, which the adapter takes as the first entry
			// of the row's group.
			_referenceEntry.EditEntryCommand.Execute(null);
		}

		private void AdvisorButton_Click(object sender, EventArgs e)
		{
			_getBolusAdvice();
		}

		/// <summary>
		/// groupPosition is not used; only the requested size decides the result.
		/// </summary>
		public virtual void CreateEntryCells(int groupPosition, int size)
		{
			int changeInSize = HandleShowingCells(size);

			_visibleCells = _visibleCells + changeInSize;
		}

		private int HandleShowingCells(int size)
		{
			// Example: 5 visible cells and a size of 1 give a change of -4, and the visible count
			// then becomes 1.
			int change = size - _visibleCells;

			if (change < 0)
			{
				HandleDecreaseVisibleCells(size);
			}
			else if (change > 0)
			{
				HandleIncreaseVisibleCells(size);
			}

			return change;
		}

		private void HandleDecreaseVisibleCells(int size)
		{
			// Walks from the highest index down, so removing a child never shifts an index still
			// to be handled. With 5 visible and a size of 1, indices 4 and 3 are removed and
			// indices 2 and 1 are hidden, leaving child 0 shown.
			for (int i = _visibleCells - 1; i >= size; i--)
			{
				if (i >= DefaultChildCount)
				{
					_detailsContainer.RemoveViewAt(i);
				}
				else
				{
					View view = _detailsContainer.GetChildAt(i);
					view.Visibility = ViewStates.Gone;
				}
			}
		}

		private void HandleIncreaseVisibleCells(int size)
		{
			// Example: 1 visible and a size of 5 make cells 1 and 2 visible again and append cells
			// 3 and 4. Each append lands at index i because the child count equals the larger of
			// three and the visible count.
			for (int i = _visibleCells; i < size; i++)
			{
				if (i > DefaultChildCount - 1)
				{
					View newCell = new LogBookRowDetailView(_context);
					_detailsContainer.AddView(newCell);
				}
				else
				{
					View view = _detailsContainer.GetChildAt(i);
					view.Visibility = ViewStates.Visible;
				}
			}
		}

		/// <summary>
		/// Swaps the photo gutter for the advisor section. Without an entry time, no timer runs and
		/// the advisor button stays hidden while the verify button is shown.
		/// </summary>
		public virtual void HandleRecommendationEntry(EntryTime entryTime, NowTime now, Action onTimerFinishedCallback, TimeSpan timeEntryIsValid)
		{
			_onTimerFinishedCallback = onTimerFinishedCallback;
			_photoGutter.Visibility = ViewStates.Gone;
			_advisorSection.Visibility = ViewStates.Visible;
			_advisorButton.Visibility = ViewStates.Visible;
			_verifyButton.Visibility = ViewStates.Visible;
			if (entryTime != null)
			{
				StartCountdownTime(now.Now, entryTime.GetCombinedTime(), timeEntryIsValid);
			}
			else
			{
				_advisorButton.Visibility = ViewStates.Gone;
			}
		}

		public virtual void HideRecommendationFields()
		{
			_advisorSection.Visibility = ViewStates.Gone;
		}

		public virtual void HideVerifier()
		{
			_notVerifiedSection.Visibility = ViewStates.Gone;
			_verifyButton.Visibility = ViewStates.Gone;
		}

		public virtual void ShowVerifier()
		{
			_notVerifiedSection.Visibility = ViewStates.Visible;
			_verifyButton.Visibility = ViewStates.Visible;
		}

		public virtual void StartCountdownTime(long now, long entryGmt, TimeSpan timeEntryIsValid)
		{
			// Milliseconds left in the validity window. An entry at 1,000,000 ms that is valid for
			// 15 minutes (900,000 ms), read at 1,600,000 ms, leaves 300,000 ms, counted down in
			// 1,000 ms steps.
			long timeLeft = entryGmt + (long)timeEntryIsValid.TotalMilliseconds - now;

			// Any earlier timer is cancelled first, so only one countdown writes to the time
			// label.
			if (_mTimer != null)
			{
				_mTimer.Cancel();
				_mTimer = null;
			}

			_mTimer = new InnerCounter(this, timeLeft, 1000).Start();
		}

		public virtual void DisplayTickingTimer(long millisUntilFinished)
		{
			AdvisorTimerDisplayHelper.DisplayRemainingTime(millisUntilFinished, _timeLeft, AppResources.MinutesLeftVerbose, AppResources.SecondsLeftVerbose);
		}

		public virtual void DisplayFinishedTimer()
		{
			AdvisorTimerDisplayHelper.DisplayFinishedTimer(_timeLeft, AppResources.SecondsLeftVerbose);
		}

		public void HandleStructuredTestLabels(StructuredTestType testType)
		{
			// No test type hides the label and clears its text and icon. Pair shows the pairs
			// label, and any other type shows the three-day profile label.
			if (testType == StructuredTestType.None)
			{
				_bottomRightHeader.Visibility = ViewStates.Gone;
				_bottomRightHeader.Text = string.Empty;
				_bottomRightHeader.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
				return;
			}

			_bottomRightHeader.Visibility = ViewStates.Visible;
			if (StructuredTestType.Pair == testType)
			{
				_bottomRightHeader.Text = AppResources.TestingInPairs;
				_bottomRightHeader.SetCompoundDrawablesWithIntrinsicBounds(null, null, ResourcesHelper.GetDrawable(Resource.Drawable.CUST_BG_EVENT_TEST_IN_PAIRS_32_40, _context.Resources), null);
				return;
			}

			_bottomRightHeader.Text = AppResources.ThreeDayProfile;
			_bottomRightHeader.SetCompoundDrawablesWithIntrinsicBounds(null, null, ResourcesHelper.GetDrawable(Resource.Drawable.CUST_BG_EVENT_PROFILE_32_40, _context.Resources), null);
		}

		public void HandlebGEventHeaders(BgEventGroup bgEvent)
		{
			// None and Other show no header; the icon is cleared too, so a recycled row doesn't
			// keep an old one.
			if (bgEvent == BgEventGroup.None || bgEvent == BgEventGroup.Other)
			{
				_bottomLeftHeader.Visibility = ViewStates.Gone;
				_bottomLeftHeader.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
				return;
			}

			_bottomLeftHeader.Text = BgEventGroupToStringConverter.Convert(bgEvent, true);
			_bottomLeftHeader.Visibility = ViewStates.Visible;

			int? icon = BgEventGroupToIconConverter.Convert(bgEvent);
			if (icon != null)
			{
				_bottomLeftHeader.SetCompoundDrawablesWithIntrinsicBounds(ResourcesHelper.GetDrawable(
						icon.Value,
						_context.Resources),
						null, null, null);
				return;
			}
			// A group without an icon still clears any icon left by a previous bind.
			_bottomLeftHeader.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
		}

		public virtual void HandleDayMetrics(DateTimeWrapper cal, decimal? carbs, string carbUnit, decimal? calories, string calorieUnit)
		{
			DateTimeWrapper today = DateTimeWrapper.Now;
			_topLeftHeader.Visibility = ViewStates.Visible;

			if (DateTimeUtilities.IsSameDay(today, cal))
			{
				_topLeftHeader.Text = AppResources.Today;
			}
			else if (DateTimeUtilities.IsYesterday(today, cal))
			{
				_topLeftHeader.Text = AppResources.Yesterday;
			}
			else
			{
				_topLeftHeader.Text = UIDateTimeFormatter.DateTimeWrapperToDateString(cal);
			}

			// Carbs are shown whenever a value exists, zero included, while calories need a value
			// above zero. For example, carbs of 0 and calories of 0 show the carbs header only.
			if (carbs.HasValue)
			{
				_topRightHeader.Visibility = ViewStates.Visible;
				_topRightHeader.Text = string.Format(CultureInfo.CurrentUICulture, AppResources.TotalCarbsPerDay, carbs, carbUnit);
			}
			else
			{
				_topRightHeader.Visibility = ViewStates.Gone;
			}

			if (calories.HasValue && calories.Value > 0)
			{
				_middleRightHeader.Visibility = ViewStates.Visible;
				_middleRightHeader.Text = string.Format(CultureInfo.CurrentUICulture, AppResources.TotalCaloriesPerDay, calories, calorieUnit);
			}
			else
			{
				_middleRightHeader.Visibility = ViewStates.Gone;
			}
		}

		public void HideDayMetrics()
		{
			_topLeftHeader.Visibility = ViewStates.Gone;
			_topRightHeader.Visibility = ViewStates.Gone;
			_middleRightHeader.Visibility = ViewStates.Gone;
		}

		public void HandleGroupPhoto(ScrollState scrollState, Picture picture, Context context)
		{
			if (picture != null)
			{
				// While the list scrolls, or when the same picture is rebound, the current image
				// is kept and nothing loads. Otherwise any running load for this row is cancelled
				// before the new one starts.
				if (scrollState == ScrollState.Idle && picture != _entryPicture)
				{
					if (_photoTask != null)
					{
						_photoTask.Cancel(true);
					}
					_photoTask = new LoadPicture(picture, _mealPhoto, context).Execute();
					_entryPicture = picture;
				}
			}
			else
			{
				// With no picture, any running load is cancelled and the image is cleared through
				// all three setters. Resetting the last picture lets the same one load again
				// later.
				if (_photoTask != null)
				{
					_photoTask.Cancel(true);
				}
				_entryPicture = null;
				_mealPhoto.SetImageDrawable(null);
				_mealPhoto.SetImageURI(null);
				_mealPhoto.SetImageBitmap(null);
			}
		}

		public virtual void SetHomeScreenHeaders(DateTimeWrapper timeStamp, int groupPosition)
		{
			DateTimeWrapper now = DateTimeWrapper.Now;
			DateTimeWrapper calendar = timeStamp;
			bool sameDay = DateTimeUtilities.IsSameDay(calendar, now);

			_topRightHeader.Visibility = ViewStates.Gone;
			_topLeftHeader.Visibility = ViewStates.Gone;
			_middleRightHeader.Visibility = ViewStates.Gone;
			// Only the first row gets the latest-entries title at top left.
			if (groupPosition == 0)
			{
				_topLeftHeader.Visibility = ViewStates.Visible;
				_topLeftHeader.Text = AppResources.LatestEntries;
			}

			// Example: a row at position 0 from today shows just the title, while a row at
			// position 2 from today shows Today at top right. A row from yesterday shows Yesterday
			// at any position, and older rows show the date.
			if (sameDay)
			{
				if (groupPosition != 0)
				{
					_topRightHeader.Visibility = ViewStates.Visible;
					_topRightHeader.Text = AppResources.Today;
				}
				else
				{
					_topRightHeader.Visibility = ViewStates.Gone;
				}
			}
			else
			{
				_topRightHeader.Visibility = ViewStates.Visible;

				if (DateTimeUtilities.IsYesterday(now, calendar))
				{
					_topRightHeader.Text = AppResources.Yesterday;
				}
				else
				{
					_topRightHeader.Text = UIDateTimeFormatter.DateTimeWrapperToDateString(timeStamp);
				}
			}
		}

		private sealed class InnerCounter : CountDownTimer
		{
			private readonly ViewHolder _owner;

			public InnerCounter(ViewHolder owner, long millisInFuture, long countDownInterval)
				: base(millisInFuture, countDownInterval)
			{
				_owner = owner;
			}

			public override void OnTick(long millisUntilFinished)
			{
				_owner.DisplayTickingTimer(millisUntilFinished);
			}

			/// <summary>
			/// Shows the finished state, then runs the callback stored by
			/// HandleRecommendationEntry.
			/// </summary>
			public override void OnFinish()
			{
				_owner.DisplayFinishedTimer();
				_owner._onTimerFinishedCallback();
			}
		}
	}
}
