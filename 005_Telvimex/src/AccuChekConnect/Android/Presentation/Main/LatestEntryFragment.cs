/*
 * Shows the most recent log book entry as a blood glucose circle (value and unit, a HI/LO flag, or
 * an "Other" image) above up to two detail rows, with a connector linking the visible circles.
 * OnViewCreated injects the views, wraps the two row layouts in RowDetailsGroup objects, binds the
 * view model's Entry to UpdateEntryData and wires the click handlers; OnDestroyView unwires them.
 * Each update first hides the BG row and both rows, then turns on only what the entry needs. After
 * that it recomputes the margins and hands the visible circles to the CircleConnector. A
 * layout-change listener on the details container keeps the connector's height equal to the
 * container's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Android.Navigation;
using Telvimex.ObleVo.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Extensions;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Presentation.Main;
using Splat;
using static System.String;
using static Telvimex.AccuChekConnect.Android.Resource.Layout;
using static Telvimex.AccuChekConnect.Android.Resource.Id;
using drawable = Telvimex.AccuChekConnect.Android.Resource.Drawable;
using dimen = Telvimex.AccuChekConnect.Android.Resource.Dimension;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
	/// <summary>
	/// Fragment to display the latest log book entry's header and meter reading information.
	/// </summary>
	public class LatestEntryFragment : BindableFragment
	{
		/// <summary>
		/// Source of everything shown: Entry, FieldsToDisplay, the HI/LO flags, CalculateBgRange,
		/// IsAdvisorEnabled and the edit command.
		/// </summary>
		private readonly RecentLogBookEntryViewModel _viewModel;
		/// <summary>
		/// Used only by MealPhoto_Click to open the entry's meal pictures.
		/// </summary>
		private readonly IPictureNavigator _pictureNavigator;
		/// <summary>
		/// The injected fields are filled by InjectViews in OnViewCreated and must not be touched
		/// before it runs.
		/// </summary>
		[InjectView(textView_header)]
		private TextView _headerLabel;
		[InjectView(textView_datetime)]
		private TextView _dateTimeLabel;
		[InjectView(entryDetails_container)]
		private RelativeLayout _detailsContainer;
		[InjectView(bg_infoContainer)]
		private ViewGroup _bgInfoContainer;
		[InjectView(layout_bgDot)]
		private RelativeLayout _bgDotLayout;
		[InjectView(textView_bg_value)]
		private TextView _bgValue;
		[InjectView(textView_bg_unit)]
		private TextView _bgUnit;
		[InjectView(textView_hiLo)]
		private TextView _hiLoLabel;
		[InjectView(textView_bg_event)]
		private TextView _bgEventLabel;
		[InjectView(textView_bg_subHeader)]
		private TextView _bgResultSubHeader;
		[InjectView(circleConnector_entry)]
		private CircleConnector _circleConnector;

		// For convenience/cleanness of the code (vs having each individual View as class members)
		private RowDetailsGroup _firstRow;
		private RowDetailsGroup _secondRow;

		/// <summary>
		/// Kept in a field so OnDestroyView can remove and dispose the same instance it registered.
		/// </summary>
		private OnLayoutChangeListener _layoutChangedListener;

		/// <summary>
		/// Only stores the dependencies; no view work is possible until OnViewCreated.
		/// </summary>
		public LatestEntryFragment(RecentLogBookEntryViewModel viewModel, IPictureNavigator pictureNavigator)
		{
			_viewModel = viewModel;
			_pictureNavigator = pictureNavigator;
		}

		#region Lifecycle

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false because the fragment manager adds the returned view to the
			// container itself.
			return inflater.Inflate(fragment_latest_entry, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			// Must run before anything below, since every injected field is still null until this
			// call.
			this.InjectViews();

			_firstRow = new RowDetailsGroup(View.FindViewById<ViewGroup>(layout_entry_row1));
			_secondRow = new RowDetailsGroup(View.FindViewById<ViewGroup>(layout_entry_row2));
			// The listener runs UpdateCircleConnectorHeight on every layout change of the details
			// container, so later size changes keep the connector aligned.
			_layoutChangedListener = new OnLayoutChangeListener(UpdateCircleConnectorHeight);
			_detailsContainer.AddOnLayoutChangeListener(_layoutChangedListener);

			// Sets the default sub-header; DisplayEmptyOtherState may replace it and ResetBgRow
			// puts it back.
			_bgResultSubHeader.Text = AppResources.LatestEntryDetails_BgLabel;

			// Bindings
			Bindings.Clear();

			// Runs UpdateEntryData with the view model's Entry; Bindings.Clear above drops any
			// bindings left from an earlier view of this fragment.
			Bindings.OneWayBind(
				_viewModel,
				vm => vm.Entry,
				UpdateEntryData);

			// Event wiring
			View.Click += Section_Click;
			// All four photo images share one handler, because the tap shows every meal picture of
			// the entry whichever row was tapped.
			_firstRow.MultiplePhotosImage.Click += MealPhoto_Click;
			_firstRow.SinglePhotoImage.Click += MealPhoto_Click;
			_secondRow.MultiplePhotosImage.Click += MealPhoto_Click;
			_secondRow.SinglePhotoImage.Click += MealPhoto_Click;

			// Needed for first-time fragment creation (if we change width/height later, it will do it automatically)
			UpdateCircleConnectorHeight();
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			// Unwire events
			View.Click -= Section_Click;
			_firstRow.MultiplePhotosImage.Click -= MealPhoto_Click;
			_firstRow.SinglePhotoImage.Click -= MealPhoto_Click;
			_secondRow.MultiplePhotosImage.Click -= MealPhoto_Click;
			_secondRow.SinglePhotoImage.Click -= MealPhoto_Click;
			_detailsContainer.RemoveOnLayoutChangeListener(_layoutChangedListener);
			// Disposed after removal; OnViewCreated creates a fresh listener for the next view.
			_layoutChangedListener.Dispose();
		}

		#endregion

		#region Event wireups

		/// <summary>
		/// Rebuilds the whole display for one entry. The resets come first so views from the
		/// previous entry do not stay visible. A null entry stops there with the BG row and both
		/// rows hidden.
		/// </summary>
		private void UpdateEntryData(LogBookEntry entry)
		{
			ResetBgRow();
			ResetRow(_firstRow);
			ResetRow(_secondRow);

			if (entry == null)
			{
				return;
			}

			// Header
			_headerLabel.Text = LogBookEntryDisplayHelper.GetLatestEntryHeaderDisplay(entry.BgEventGroup);

			// Time
			_dateTimeLabel.Text = LogBookEntryDisplayHelper.GetLatestEntryHeaderDateTimeDisplay(entry);

			// Content
			RowDetailsGroup[] rowGroups =
			{
				_firstRow,
				_secondRow
			};

			// Materialized once so Count, IsEmpty and indexing all see the same list.
			var fieldsToDisplay = _viewModel.FieldsToDisplay.ToList();

			// Meter reading
			if (_viewModel.IsHiOrLoMeterReading)
			{
				// A HI/LO reading takes priority over any numeric value. HI is drawn blue and LO
				// red, and the event label gets the same color.
				DisplayHiLoFlag(_viewModel.IsHiMeterReading);

				var bgTextColor = _viewModel.IsHiMeterReading
					? AppColors.TargetBarBlue.ToNative()
					: AppColors.TargetBarRed.ToNative();
				DisplayBgEvent(entry.BgEventValue, bgTextColor);
			}
			else if (entry.BgValue.HasBgValue)
			{
				// One range value drives the dot drawable, the value/unit text color and the event
				// label color.
				var range = _viewModel.CalculateBgRange();

				DisplayBgValue(entry, range);
				DisplayBgEvent(entry.BgEventValue, range.ToRangeColor().ToNative());
			}
			else if (fieldsToDisplay.IsEmpty())
			{
				// There was no BG reading, and we don't display any footer items, so display an "Other" image
				DisplayEmptyOtherState();
			}

			// Loop over each remaining display item
			for (int i = 0; i < rowGroups.Length && i < fieldsToDisplay.Count; i++)
			{
				// Show the row
				rowGroups[i].Container.Visibility = ViewStates.Visible;

				// Display the field
				DisplayField(fieldsToDisplay[i], rowGroups[i]);
			}

			// Must run after all visibility changes above, because it picks containers by their
			// current Visibility.
			UpdateRowSpacing();
			// Circles are passed top to bottom: BG dot, first row, second row, each only if its
			// container is visible.
			_circleConnector.SetCirclesToConnect(GetVisibleCircles());
		}

		/// <summary>
		/// Shows the HI or LO text on the shared hi/low dot. Value and unit stay hidden from
		/// ResetBgRow.
		/// </summary>
		private void DisplayHiLoFlag(bool isHiFlag)
		{
			_bgInfoContainer.Visibility = ViewStates.Visible;
			_hiLoLabel.Visibility = ViewStates.Visible;

			// Configure resources based on Hi/Lo
			_bgDotLayout.Background = ResourcesHelper.GetDrawable(drawable.bg_round_hi_low, Resources);

			if (isHiFlag)
			{
				// HI
				_hiLoLabel.Text = AppResources.Hi;
				_hiLoLabel.SetTextColor(AppColors.TargetBarBlue.ToNative());
			}
			else
			{
				// LO 
				_hiLoLabel.Text = AppResources.Lo;
				_hiLoLabel.SetTextColor(AppColors.TargetBarRed.ToNative());
			}
		}

		private void DisplayBgValue(LogBookEntry entry, BgRange range)
		{
			_bgInfoContainer.Visibility = ViewStates.Visible;
			_bgValue.Visibility = ViewStates.Visible;
			_bgUnit.Visibility = ViewStates.Visible;

			// Blood glucose value and unit
			_bgValue.Text = entry.BgValue.DisplayValue();
			_bgUnit.Text = BloodGlucoseUnitToStringConverter.Convert(entry.BgValue.GetBgDisplayUnit());

			// Colorize and display circle
			_bgDotLayout.Background = ResourcesHelper.GetDrawable(GetDotShape(range), Resources);
			_bgValue.SetTextColor(range.ToDotTextColor().ToNative());
			_bgUnit.SetTextColor(range.ToDotTextColor().ToNative());
		}

		/// <summary>
		/// The text is always set, but the label is hidden for BgEvent.None.
		/// </summary>
		private void DisplayBgEvent(BgEvent bgEvent, global::Android.Graphics.Color textColor)
		{
			// Blood glucose event
			_bgEventLabel.Text = BgEventToLogBookItemTimeDisplayStringConverter.Convert(bgEvent);
			_bgEventLabel.Visibility = bgEvent == BgEvent.None
				? ViewStates.Gone
				: ViewStates.Visible;
			_bgEventLabel.SetTextColor(textColor);
		}

		/// <summary>
		/// Reached only when there is no HI/LO reading, no BG value and no field to show, so the BG
		/// row alone shows the "Other" image.
		/// </summary>
		private void DisplayEmptyOtherState()
		{
			_bgInfoContainer.Visibility = ViewStates.Visible;
			_bgEventLabel.Visibility = ViewStates.Gone;
			// ResetBgRow restores this sub-header, so the "Other" text lasts only for this entry.
			_bgResultSubHeader.Text = AppResources.Other;
			_bgDotLayout.Background = ResourcesHelper.GetDrawable(drawable.ic_other, Resources);
		}

		/// <summary>
		/// A tap anywhere on the fragment's root view runs the edit command with a null parameter.
		/// </summary>
		private void Section_Click(object sender, EventArgs e)
		{
			_viewModel.EditEntryCommand.Execute(null);
		}

		/// <summary>
		/// Passes all meal pictures of the current Entry, not only the one shown as a thumbnail.
		/// </summary>
		private void MealPhoto_Click(object sender, EventArgs e)
		{
			_pictureNavigator.ViewPhotos(_viewModel.Entry.GetPicturesOfType(Picture.PictureType.Meal));
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Hides the whole BG row and its value, unit and HI/LO label, and restores the default
		/// sub-header.
		/// </summary>
		private void ResetBgRow()
		{
			// The event label is not touched here; the display methods set it as needed.
			_bgResultSubHeader.Text = AppResources.LatestEntryDetails_BgLabel;
			_bgInfoContainer.Visibility = ViewStates.Gone;
			_bgValue.Visibility = ViewStates.Gone;
			_bgUnit.Visibility = ViewStates.Gone;
			_hiLoLabel.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Hides the row and all three circle variants and restores the default text colors.
		/// VisibleCircle is not cleared, but a row only becomes visible again through DisplayField,
		/// and every case there sets it.
		/// </summary>
		private void ResetRow(RowDetailsGroup row)
		{
			row.Container.Visibility = ViewStates.Gone;
			row.Header.SetTextColor(AppColors.HomeScreenMainTextColor.ToNative());
			row.SubHeader.SetTextColor(AppColors.HomeScreenMainTextColor.ToNative());
			row.MultiplePhotosContainer.Visibility = ViewStates.Gone;
			row.SinglePhotoContainer.Visibility = ViewStates.Gone;
			row.IconContainer.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Example: with only the BG row and the first row visible, the BG row gets the top padding
		/// plus the bottom padding, and the first row gets a top margin of 0 plus the bottom
		/// padding. The casts require each container to use MarginLayoutParams.
		/// </summary>
		private void UpdateRowSpacing()
		{
			// Get the ViewGroups with the child that be displayed
			var visibleRows = new[]
				{
					_bgInfoContainer,
					_firstRow.Container,
					_secondRow.Container
				}
				.Where(container => container.Visibility == ViewStates.Visible)
				.ToList();

			// Add top padding only for the first container, and bottom padding for all containers
			for (int i = 0; i < visibleRows.Count; i++)
			{
				// Margins are written straight into the existing layout parameters.
				View container = visibleRows[i];

				((ViewGroup.MarginLayoutParams)container.LayoutParameters).TopMargin = i == 0
					? (int)Resources.GetDimension(dimen.layout_latestEntry_paddingTop)
					: 0;

				((ViewGroup.MarginLayoutParams)container.LayoutParameters).BottomMargin = (int)Resources
					.GetDimension(dimen.layout_latestEntry_paddingBottom);
			}
		}

		/// <summary>
		/// Lazy iterator; each Visibility check happens when the caller enumerates the sequence,
		/// not when this method is called.
		/// </summary>
		private IEnumerable<View> GetVisibleCircles()
		{
			if (_bgInfoContainer.Visibility == ViewStates.Visible)
			{
				yield return _bgDotLayout;
			}

			if (_firstRow.Container.Visibility == ViewStates.Visible)
			{
				yield return _firstRow.VisibleCircle;
			}

			if (_secondRow.Container.Visibility == ViewStates.Visible)
			{
				yield return _secondRow.VisibleCircle;
			}
		}

		/// <summary>
		/// Bug Workaround: Sets the height of the circle connector to the size of the details container to ensure they line up.
		/// </summary>
		private void UpdateCircleConnectorHeight()
		{
			// Height is 0 before the first layout pass, so the call in OnViewCreated may do
			// nothing; the layout-change listener covers later passes. Both the minimum height and
			// the layout height are set to the container's height.
			if (_detailsContainer.Height > 0)
			{
				_circleConnector.SetMinimumHeight(_detailsContainer.Height);
				_circleConnector.LayoutParameters.Height = _detailsContainer.Height;
			}
		}

		/// <summary>
		/// Each case fills the header, the sub-header label and exactly one circle (icon or photo)
		/// of the given row.
		/// </summary>
		private void DisplayField(LogBookEntryField field, RowDetailsGroup row)
		{
			TextRunTextView header = row.Header;
			var subHeader = row.SubHeader;

			switch (field)
			{
				case LogBookEntryField.Meal:
					// The helper reports its result through one of the two callbacks, either as
					// plain text or as a text run.
					LogBookEntryDisplayHelper.GetMealDisplay(
						_viewModel.Entry,
						AppColors.HomeScreenMainTextColor,
						_viewModel.IsAdvisorEnabled,
						text => header.SetText(text),
						textRun => header.SetText(textRun));
					// With no meal pictures, DisplayMealPhoto falls back to the meal icon.
					subHeader.Text = AppResources.LatestEntryDetails_MealLabel;

					// Display the photo that was taken with the reading, if one exists
					row.DisplayMealPhoto(_viewModel.Entry.GetPicturesOfType(Picture.PictureType.Meal).ToList(), View.Context);
					break;
				case LogBookEntryField.Insulin:
					header.SetText(
						LogBookEntryDisplayHelper.GetInsulinDisplay(
							_viewModel.Entry,
							AppColors.HomeScreenMainTextColor,
							_viewModel.IsAdvisorEnabled,
							false));
					subHeader.Text = AppResources.LatestEntryDetails_InsulinLabel;
					row.DisplayIcon(drawable.ic_entrydetails_insulin_new);
					break;
				case LogBookEntryField.Exercise:
					header.SetText(LogBookEntryDisplayHelper.GetExerciseDisplay(_viewModel.Entry.Exercise));
					subHeader.Text = AppResources.LatestEntryDetails_ExerciseLabel;
					row.DisplayIcon(drawable.ic_latestdetails_exercise_new);
					break;
				case LogBookEntryField.HealthState:
					header.SetText(LogBookEntryDisplayHelper.GetHealthEventsDisplay(_viewModel.Entry.HealthEvents));
					subHeader.Text = AppResources.LatestEntryDetails_HealthStateLabel;
					row.DisplayIcon(drawable.ic_latestdetails_hea_new);
					break;
				case LogBookEntryField.EnergyLevel:
					// Energy level is shown by icon alone, so the header text is emptied.
					header.SetText(Empty);
					subHeader.Text = AppResources.LatestEntryDetails_EnergyLevelLabel;
					row.DisplayIcon(GetEnergyIconResourceId(_viewModel.Entry.EnergyLevelType));
					break;
				case LogBookEntryField.Medications:
					header.SetText(LogBookEntryDisplayHelper.GetMedicationsDisplay(_viewModel.Entry.Medications));
					subHeader.Text = AppResources.LatestEntryDetails_MedicationsLabel;
					row.DisplayIcon(drawable.ic_latestdetails_med_new);
					break;
				case LogBookEntryField.BloodPressure:
					header.SetText(
						LogBookEntryDisplayHelper.GetBloodPressureDisplay(
							_viewModel.Entry.BloodPressure.Systolic,
							_viewModel.Entry.BloodPressure.Diastolic,
							_viewModel.Entry.GetBloodPressureUnit()));
					subHeader.Text = AppResources.LatestEntryDetails_BloodPressureLabel;
					row.DisplayIcon(drawable.ic_latestdetails_bp_new);
					break;
				case LogBookEntryField.Weight:
					header.SetText(LogBookEntryDisplayHelper.GetWeightDisplay(_viewModel.Entry.Weight, _viewModel.Entry.GetWeightUnit()));
					subHeader.Text = AppResources.LatestEntryDetails_WeightLabel;
					row.DisplayIcon(drawable.ic_latestdetails_weight_new);
					break;
				case LogBookEntryField.Notes:
					header.SetText(LogBookEntryDisplayHelper.GetNotesDisplay(_viewModel.Entry.Notes));
					subHeader.Text = AppResources.LatestEntryDetails_NotesLabel;
					row.DisplayIcon(drawable.ic_latestdetails_notes_new);
					break;
				default:
					// Thrown for any field value not listed above.
					throw new ArgumentOutOfRangeException("field", "Invalid log book entry field: " + field);
			}
		}

		/// <summary>
		/// Maps One through Five to the level0 through level4 icons. Any other value throws.
		/// </summary>
		private int GetEnergyIconResourceId(EnergyLevelType energyLevel)
		{
			switch (energyLevel)
			{
				case EnergyLevelType.One:
					return drawable.ic_latestdetails_energylevel_newlevel0;
				case EnergyLevelType.Two:
					return drawable.ic_latestdetails_energylevel_newlevel1;
				case EnergyLevelType.Three:
					return drawable.ic_latestdetails_energylevel_newlevel2;
				case EnergyLevelType.Four:
					return drawable.ic_latestdetails_energylevel_newlevel3;
				case EnergyLevelType.Five:
					return drawable.ic_latestdetails_energylevel_newlevel4;
				default:
					throw new ArgumentOutOfRangeException(
						"energyLevel",
						"No icon exists for the specified energy level: " + energyLevel);
			}
		}

		/// <summary>
		/// Low, High and Hypo each get their own dot; every other range falls through to the normal
		/// dot.
		/// </summary>
		private int GetDotShape(BgRange range)
		{
			switch (range)
			{
				case BgRange.Low:
					return drawable.bg_round_low;
				case BgRange.High:
					return drawable.bg_round_hi;
				case BgRange.Hypo:
					return drawable.bg_round_extreme;
				default:
					return drawable.bg_round_normal;
			}
		}

		/// <summary>
		/// Wraps one detail row layout. All child views are looked up once in the constructor.
		/// </summary>
		private class RowDetailsGroup
		{
			public ViewGroup Container { get; }
			public TextRunTextView Header { get; }
			public TextView SubHeader { get; }
			public ViewGroup MultiplePhotosContainer { get; }
			public ImageView MultiplePhotosImage { get; }
			private View MultiplePhotosCircle { get; }
			public ViewGroup SinglePhotoContainer { get; }
			public ImageView SinglePhotoImage { get; }
			public ViewGroup IconContainer { get; }
			private ImageView Icon { get; }

			/// <summary>
			/// Gets the circle that is visibile (actual Icon, MultiplePhotosCircle, or SinglePhoto).
			/// </summary>
			public View VisibleCircle { get; private set; }

			public RowDetailsGroup(ViewGroup rowContainer)
			{
				Container = rowContainer;
				// Header uses textView_subHeader and SubHeader uses textView_subHeader2, so the
				// property names and the ids do not match.
				Header = rowContainer.FindViewById<TextRunTextView>(textView_subHeader);
				SubHeader = rowContainer.FindViewById<TextView>(textView_subHeader2);

				MultiplePhotosContainer = rowContainer.FindViewById<ViewGroup>(layout_entry_photos_multiple);
				MultiplePhotosImage = MultiplePhotosContainer.FindViewById<ImageView>(imageView_photos_multiple);
				// The multiple-photos circle is looked up on the row, not inside the container,
				// and is later used as VisibleCircle instead of the container.
				MultiplePhotosCircle = rowContainer.FindViewById<View>(layout_entry_circle_photos_multiple);

				SinglePhotoContainer = rowContainer.FindViewById<ViewGroup>(layout_entry_photos_single);
				SinglePhotoImage = SinglePhotoContainer.FindViewById<ImageView>(imageView_photos_single);

				IconContainer = rowContainer.FindViewById<ViewGroup>(layout_entry_icon);
				Icon = IconContainer.FindViewById<ImageView>(imageView_icon);
			}

			/// <summary>
			/// Shows the icon container and records it as the circle to connect.
			/// </summary>
			public void DisplayIcon(int iconResource)
			{
				IconContainer.Visibility = ViewStates.Visible;
				Icon.SetImageResource(iconResource);
				VisibleCircle = IconContainer;
			}

			/// <summary>
			/// Example: 3 pictures show the multiple-photos layout with the first picture, 1
			/// picture shows the single-photo layout, and 0 pictures show the meal icon.
			/// </summary>
			public void DisplayMealPhoto(IList<Picture> pictures, Context context)
			{
				if (pictures.Count > 1)
				{
					MultiplePhotosContainer.Visibility = ViewStates.Visible;
					DisplayMealPhoto(MultiplePhotosImage, pictures.First(), context);
					VisibleCircle = MultiplePhotosCircle;
				}
				else if (pictures.Any())
				{
					SinglePhotoContainer.Visibility = ViewStates.Visible;
					DisplayMealPhoto(SinglePhotoImage, pictures.First(), context);
					VisibleCircle = SinglePhotoContainer;
				}
				else
				{
					// There were no meal photos, so display the Meal icon.
					DisplayIcon(drawable.ic_latestdetails_meal_new);
				}
			}

			/// <summary>
			/// The thumbnail is scaled to 63 dp wide and rounded with a 31 dp radius, converted to
			/// pixels for the current density.
			/// </summary>
			private void DisplayMealPhoto(ImageView imageView, Picture mealPicture, Context context)
			{
				var scaleWidthDimenValue = (int)PixelHelper.PixelsFromDp(63);
				var radiusDimenValue = PixelHelper.PixelsFromDp(31f);

				var thumbnail = PictureHelper.GetThumbnail(scaleWidthDimenValue, mealPicture, context, true, true);
				var roundedThumbnail = new RoundedDrawable(thumbnail, radiusDimenValue, 0);
				imageView.SetImageDrawable(roundedThumbnail);
			}
		}

		#endregion
	}
}
