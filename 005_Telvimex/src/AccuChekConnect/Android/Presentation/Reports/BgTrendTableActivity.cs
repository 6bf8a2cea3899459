/*
 * Builds a logbook table of glucose readings and related entries as two side-by-side containers: a
 * left column of row labels and a table of value cells. PopulateTable clears both and walks the
 * view model's RowList. For header rows it writes a date label and hands the row to
 * HeaderRowPopulator, which appends icon cells. For data rows it writes a time label and hands the
 * row to DataRowPopulator, which appends value cells. Both populators use the same width constant
 * for each column method, so the header icons line up over their values. Every cell is inflated
 * and sized by GenerateNewCell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Widget;
using Android.OS;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Splat;

namespace Telvimex.AccuChekConnect.Android.Presentation.Reports
{
    [Activity]
    public class BgTrendTableActivity : ActivityBase, IHasTrendViewModelActivity
    {
        /// <summary>
        /// Relative size for unit text and subtext spans; 0.66 draws them at about two thirds of
        /// the main text size.
        /// </summary>
        private const float UnitTextScale = 0.66f;
        /// <summary>
        /// Row height in dip, converted to pixels in GenerateNewCell.
        /// </summary>
        private const int RowHeight = 40;
        /// <summary>
        /// Column widths in dip. HeaderRowPopulator and DataRowPopulator pass the same constant for
        /// the same column, which keeps header and data cells the same width.
        /// </summary>
        private const int BgCellWidth = 65;
        private const int BgEventCellWidth = 120;
        private const int MealMetricCellWidth = 80;
        private const int EnergyLevelCellWidth = 55;
        private const int WeightCellWidth = 80;
        private const int NotesCellWidth = 210;
        private const int HealthEventsCellWidth = 120;
        private const int MedicationsCellWidth = 120;
        private const int ExerciseCellWidth = 80;
        private const int BloodPressureCellWidth = 80;
        private const int InsulinCellWidth = 100;

#pragma warning disable CS0649 // Field is never assigned to, and will always have its default value null
                              // ReSharper disable once InconsistentNaming
        [InjectView(Resource.Id.empty_message)]
        private TextView _emptyMessageTextView;
#pragma warning restore CS0649 // Field is never assigned to, and will always have its default value null

#pragma warning disable CS0649 // Field is never assigned to, and will always have its default value null
                              // ReSharper disable once InconsistentNaming
        [InjectView(Resource.Id.row_header_column)]
        private LinearLayout _rowHeaderColumn;
#pragma warning restore CS0649 // Field is never assigned to, and will always have its default value null

#pragma warning disable CS0649 // Field is never assigned to, and will always have its default value null
                              // ReSharper disable once InconsistentNaming
        [InjectView(Resource.Id.data_table)]
        private TableLayout _dataTable;
#pragma warning restore CS0649 // Field is never assigned to, and will always have its default value null

        /// <summary>
        /// Backing field for the lazily created view model.
        /// </summary>
        private BgTrendTableViewModel _viewModel;
        public BgTrendTableViewModel ViewModel
        {
            get
            {
                // Created on first access and cached after that. The EntriesUpdated subscription,
                // Refresh and every table read therefore use one instance.
                return _viewModel ??
                       (_viewModel = CreateViewModel<BgTrendTableViewModel>());
            }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// Explicit interface implementation that returns the same cached view model as the public
        /// property.
        /// </summary>
        IHasTrendViewModel IHasTrendViewModelActivity.ViewModel => ViewModel;

        /// <summary>
        /// Rebuilds the whole table from the current view model state; nothing is updated in place.
        /// </summary>
        public void Refresh()
        {
            PopulateTable();
        }

        protected override bool HasActionBarBackButton
        {
            get { return false; }
        }

        protected override string LabelTitle
        {
            get { return null; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.bg_trend_table_screen);
            // Every raise of EntriesUpdated discards all existing cells and rebuilds the table
            // from scratch.
            ViewModel.EntriesUpdated += (_, __) =>
            {
                PopulateTable();
            };
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.DefaultMenu();
        }

        /// <summary>
        /// Fills the label column and the data table in step from RowList, or shows the empty
        /// message when the date range has no entries.
        /// </summary>
        private void PopulateTable()
        {
            // Both containers are cleared together. Without this, repeated calls would append
            // duplicate rows, and the label column would drift out of line with the data rows.
            _dataTable.RemoveAllViews();
            _rowHeaderColumn.RemoveAllViews();

            // In the empty case only the message is shown, and both containers stay empty after
            // the clearing above.
            if (ViewModel.AnyEntriesForDateRange)
            {
                _emptyMessageTextView.Visibility = ViewStates.Gone;

                // Each row view model adds exactly one label cell and one TableRow, in the same
                // order. Label i therefore sits beside table row i.
                foreach (var viewModel in ViewModel.RowList)
                {
                    var entryRow = new TableRow(this);

                    // The label cell has no width, so GenerateNewCell keeps the layout parameters
                    // of its children as inflated.
                    var rowHeaderCell = GenerateNewCell();
                    var rowHeaderText = rowHeaderCell.FindViewById<TextView>(Resource.Id.txt);
                    // Placeholder text. A header row overwrites it with the date, and a data row
                    // in the current time zone overwrites it with the time.
                    rowHeaderText.Text = AppResources.EmptyField;

                    if (viewModel.IsHeader)
                    {
                        var headerViewModel = (TrendTableHeaderRowViewModel)viewModel;
                        headerViewModel.Populate(new HeaderRowPopulator(this, ViewModel, entryRow));
                        rowHeaderCell.SetBackgroundColor(AppColors.BackgroundColor.ToNative());
                        rowHeaderText.Text = UIDateTimeFormatter.DateTimeWrapperToShortDateString(headerViewModel.Day);
                    }
                    else
                    {
                        // In this branch IsHeader is false, and the row is cast to the data-row
                        // type that carries the logbook entry.
                        var dataRowViewModel = (TrendTableDataRowViewModel)viewModel;
                        dataRowViewModel.Populate(new DataRowPopulator(this, dataRowViewModel, entryRow));
                        SetRowHeaderCellTime(rowHeaderCell, dataRowViewModel.Data);
                    }

                    _rowHeaderColumn.AddView(rowHeaderCell);
                    _dataTable.AddView(entryRow);
                }
            }
            else
            {
                _emptyMessageTextView.Text = AppResources.LogbookNoData;
                _emptyMessageTextView.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Writes the entry time into a label cell in one of two layouts, chosen by whether the
        /// entry's time zone is the current one.
        /// </summary>
        private void SetRowHeaderCellTime(View rowHeaderCell, LogBookEntry data)
        {
            var timeTxt = rowHeaderCell.FindViewById<TextView>(Resource.Id.upper_txt);
            var timezonedTimeTxt = rowHeaderCell.FindViewById<TextView>(Resource.Id.lower_txt);

            // Same zone: one line of time text, with the stacked lines set to the placeholder.
            // Other zone: the single-line layout is hidden and two stacked lines show the time in
            // the entry's zone and that zone's label.
            if (UIDateTimeFormatter.IsCurrentTimeZone(data.TimeZone))
            {
                rowHeaderCell.FindViewById<TextView>(Resource.Id.txt).Text = UIDateTimeFormatter.DateTimeWrapperToTimeString(data.Timestamp);
                timeTxt.Text = AppResources.EmptyField;
                timezonedTimeTxt.Text = AppResources.EmptyField;
            }
            else
            {
                rowHeaderCell.FindViewById(Resource.Id.time_layout).Visibility = ViewStates.Gone;
                rowHeaderCell.FindViewById(Resource.Id.stacked_text_layout).Visibility = ViewStates.Visible;
                timeTxt.Text = UIDateTimeFormatter.DateTimeWrapperToTimezonedTimeString(data.Timestamp, data.TimeZone);
                timezonedTimeTxt.Text = UIDateTimeFormatter.GetFormattedTimeZone(data.Timestamp, data.TimeZone, false);
            }
        }

        /// <summary>
        /// With no glucose value this returns a plain placeholder cell. Otherwise the icon and the
        /// text colour both come from the row's BgRange, so they always agree.
        /// </summary>
        private View CreateBgDataCell(int cellWidth, TrendTableDataRowViewModel dataRowViewModel)
        {
            if (!dataRowViewModel.Data.BgValue.HasBgValue)
            {
                return CreateTextCell(cellWidth, AppResources.EmptyField);
            }

            var cell = GenerateNewCell(cellWidth);

            var image = cell.FindViewById<ImageView>(Resource.Id.bg_icon);
            BgRangeDisplayHelper.SetSmallBgImage(image, dataRowViewModel.BgRange);

            var text = cell.FindViewById<TextView>(Resource.Id.txt);

            var colorId = BgRangeDisplayHelper.TranslateBgRangeToColor(dataRowViewModel.BgRange);
            text.SetTextColor(JavaHelpers.ResourcesHelper.GetColor(colorId, Resources));

            text.SetTextAppearance(this, Resource.Style.bg_text);
            text.Text = dataRowViewModel.Data.BgValue.DisplayValue();
            return cell;
        }

        /// <summary>
        /// Only reached from DataRowPopulator.Bg when the HI or LO flag is set. HI is checked
        /// first, so if both flags are set the cell shows Hi; any other case shows Lo.
        /// </summary>
        private View CreateHiLoCell(int cellWidth, LogBookEntry data)
        {
            var cell = GenerateNewCell(cellWidth);
            var text = cell.FindViewById<TextView>(Resource.Id.txt);

            string flagText;
            int flagColorId;

            if (data.MeterReading.MeterFlagHI)
            {
                flagText = AppResources.Hi;
                flagColorId = Resource.Color.bg_high;
            }
            else
            {
                flagText = AppResources.Lo;
                flagColorId = Resource.Color.bg_low;
            }

            text.Text = flagText;
            // Fixed 18 dip text size for the flag text.
            text.SetTextSize(ComplexUnitType.Dip, 18);
            text.SetTextColor(JavaHelpers.ResourcesHelper.GetColor(flagColorId, Resources));
            text.SetTextAppearance(this, Resource.Style.bg_text);
            return cell;
        }

        /// <summary>
        /// The event text is always computed. When the image table holds no image for this event, a
        /// text-only cell is returned; otherwise the image is shown with the text as small subtext.
        /// </summary>
        private View CreateEventDataCell(int cellWidth, LogBookEntry data)
        {
            var bgEventText = BgEventToStringConverter.Convert(data.BgEventValue);
            int? imageId = BgEventImagesHelper.Images[data.BgEventValue];

            if (!imageId.HasValue)
            {
                return CreateTextCell(cellWidth, bgEventText);
            }

            return CreateImageSubtextCell(cellWidth, imageId.Value, bgEventText);
        }

        /// <summary>
        /// No meal gives the placeholder. Calories and Carbs each show a converted amount followed
        /// by a smaller unit. Any other Info value shows a meal-size image with its text hidden.
        /// </summary>
        private View CreateMealMetricDataCell(int cellWidth, LogBookEntry data)
        {
            if (!data.Meal.HasValue())
            {
                return CreateTextCell(cellWidth, AppResources.EmptyField);
            }

            if (data.Meal.Info == MealInfo.Calories)
            {
                var amount = CalorieConverter.ConvertToDisplay(data.Meal.CalorieAmount, data.GetCalorieUnit());
                var unit = CalorieUnitToStringConverter.Convert(data.GetCalorieUnit());
                return CreateTextCell(cellWidth, amount, unit);
            }

            if (data.Meal.Info == MealInfo.Carbs)
            {
                var amount = CarbConverter.ConvertToDisplay(data.Meal.CarbAmount, data.GetCarbUnit());
                var unit = CarbDisplayUnitToStringConverter.Convert(data.GetCarbUnit());
                return CreateTextCell(cellWidth, amount, unit);
            }

            var imageId = MealSizeDisplayHelper.GetMealSizeImageId(data.Meal.Size);
            return CreateImageCell(cellWidth, imageId, level: null);
        }

        /// <summary>
        /// None gives the placeholder. Otherwise the enum's numeric value is passed as the drawable
        /// level, so one energy-level drawable shows the state for that value.
        /// </summary>
        private View CreateEnergyLevelDataCell(int cellWidth, LogBookEntry data)
        {
            if (data.EnergyLevelType == EnergyLevelType.None)
            {
                return CreateTextCell(cellWidth, AppResources.EmptyField);
            }

            return CreateImageCell(cellWidth, Resource.Drawable.ic_formDataEnergyLevel, level: (int)data.EnergyLevelType);
        }

        /// <summary>
        /// A null weight gives the placeholder. Otherwise the weight is converted to the entry's
        /// weight unit, with no unit suffix.
        /// </summary>
        private View CreateWeightDataCell(int cellWidth, LogBookEntry data)
        {
            if (data.Weight == null)
            {
                return CreateTextCell(cellWidth, AppResources.EmptyField);
            }

            var weight = WeightConverter.ConvertToDisplay(data.Weight, data.GetWeightUnit());
            return CreateTextCell(cellWidth, weight);
        }

        /// <summary>
        /// Shows both values converted to the entry's unit as "systolic/diastolic", for example
        /// "120/80".
        /// </summary>
        private View CreateBloodPressureDataCell(int cellWidth, LogBookEntry data)
        {
            if (!data.BloodPressure.HasValue)
            {
                return CreateTextCell(cellWidth, AppResources.EmptyField);
            }

            var systolic = BloodPressureConverter.ConvertToDisplay(data.BloodPressure.Systolic, data.GetBloodPressureUnit());
            var diastolic = BloodPressureConverter.ConvertToDisplay(data.BloodPressure.Diastolic, data.GetBloodPressureUnit());
            var bloodPressureDisplay = string.Format("{0}/{1}", systolic, diastolic);
            return CreateTextCell(cellWidth, bloodPressureDisplay);
        }

        /// <summary>
        /// Presence is judged by SlotId, not by the dose. When a slot is set, the dose goes on the
        /// upper line and the insulin type name on the lower line.
        /// </summary>
        private View CreateInsulinDataCell(int cellWidth, LogBookEntry data)
        {
            if (!data.Insulin.SlotId.HasValue)
            {
                return CreateTextCell(cellWidth, AppResources.EmptyField);
            }

            return CreateTwoRowTextCell(cellWidth, data.Insulin.Dose.ToString(), data.Insulin.Type.Name);
        }

        /// <summary>
        /// Type, duration and intensity are each tested. Nothing set gives the placeholder, and a
        /// type alone gives its title. Duration takes priority over intensity for the second line:
        /// duration 30 gives "30 " followed by the minutes unit text. Without a type only that
        /// second line is shown; otherwise the title and the second line are stacked.
        /// </summary>
        private View CreateExerciseDataCell(int cellWidth, LogBookEntry data)
        {
            var exerciseTypePresent = data.Exercise.Type.Title != ExerciseType.None.Title;
            var exerciseDurationPresent = data.Exercise.Duration.HasValue;
            var exerciseIntensityPresent = data.Exercise.Intensity != Exercise.IntensityType.NONE;

            if (!exerciseTypePresent &&
                !exerciseDurationPresent &&
                !exerciseIntensityPresent)
            {
                return CreateTextCell(cellWidth, AppResources.EmptyField);
            }

            if (!exerciseIntensityPresent &&
                !exerciseDurationPresent)
            {
                return CreateTextCell(cellWidth, data.Exercise.Type.Title);
            }

            string secondLineText;

            if (exerciseDurationPresent)
            {
                secondLineText = string.Format("{0} {1}",
                    data.Exercise.Duration,
                    AppResources.TipMinUnits);
            }
            else
            {
                secondLineText = ExerciseIntensityToStringConverter.Convert(data.Exercise.Intensity);
            }

            if (!exerciseTypePresent)
            {
                return CreateTextCell(cellWidth, secondLineText);
            }

            return CreateTwoRowTextCell(cellWidth, data.Exercise.Type.Title, secondLineText);
        }

        /// <summary>
        /// Zero texts give the placeholder and one text gives a single line. Two or more show only
        /// the first two on stacked lines; any further texts are not shown.
        /// </summary>
        private View SetTextForFields(int cellWidth, IReadOnlyList<string> fieldTexts)
        {
            switch (fieldTexts.Count)
            {
                case 0:
                    return CreateTextCell(cellWidth, AppResources.EmptyField);
                case 1:
                    return CreateTextCell(cellWidth, fieldTexts[0]);
                default:
                    return CreateTwoRowTextCell(cellWidth, fieldTexts[0], fieldTexts[1]);
            }
        }

        /// <summary>
        /// With a unit, the cell text becomes text, a space and the unit, and the span shrinks the
        /// part after the value. For example, "120" with "mg" gives "120 mg", and the span covers
        /// indices 3 to 6, which is the space plus the unit.
        /// </summary>
        private View CreateTextCell(int cellWidth, string text, string unitText = null, bool isHeader = false)
        {
            var cell = GenerateNewCell(cellWidth, isHeader);

            var txt = cell.FindViewById<TextView>(Resource.Id.txt);
            if (string.IsNullOrWhiteSpace(unitText))
            {
                txt.Text = text;
            }
            else
            {
                txt.SetText(text + ' ' + unitText, TextView.BufferType.Spannable);
                ((ISpannable)txt.TextFormatted).SetSpan(new RelativeSizeSpan(UnitTextScale), text.Length,
                    text.Length + unitText.Length + 1, SpanTypes.ExclusiveExclusive);
            }

            return cell;
        }

        /// <summary>
        /// Uses the same layout switch as the other-time-zone label: the single-line area is hidden
        /// and the two stacked text views are shown.
        /// </summary>
        private View CreateTwoRowTextCell(int cellWidth, string upperText, string lowerText)
        {
            var cell = GenerateNewCell(cellWidth);

            cell.FindViewById(Resource.Id.time_layout).Visibility = ViewStates.Gone;
            cell.FindViewById(Resource.Id.stacked_text_layout).Visibility = ViewStates.Visible;

            cell.FindViewById<TextView>(Resource.Id.upper_txt).Text = upperText;
            cell.FindViewById<TextView>(Resource.Id.lower_txt).Text = lowerText;

            return cell;
        }

        /// <summary>
        /// Unlike CreateTextCell, the whole subtext is shrunk, from index 0 to its length, and it
        /// sits under the image.
        /// </summary>
        private View CreateImageSubtextCell(int cellWidth, int imageId, string subtext, bool isHeader = false)
        {
            var cell = CreateImageCell(cellWidth, imageId, isHeader, hideText: false);

            var text = cell.FindViewById<TextView>(Resource.Id.txt);
            text.SetText(subtext, TextView.BufferType.Spannable);
            ((ISpannable)text.TextFormatted).SetSpan(new RelativeSizeSpan(UnitTextScale), 0, subtext.Length, SpanTypes.ExclusiveExclusive);

            return cell;
        }

        /// <summary>
        /// The image resource is always set, and a level is applied only when one is given. The
        /// text view is hidden by default, so only CreateImageSubtextCell keeps it visible.
        /// </summary>
        private View CreateImageCell(int cellWidth, int imageId, bool isHeader = false, int? level = null, bool hideText = true)
        {
            var cell = GenerateNewCell(cellWidth, isHeader);

            var image = cell.FindViewById<ImageView>(Resource.Id.icon);
            image.SetImageResource(imageId);
            if (level.HasValue)
            {
                image.SetImageLevel(level.Value);
            }

            if (hideText)
            {
                cell.FindViewById<TextView>(Resource.Id.txt).Visibility = ViewStates.Gone;
            }

            return cell;
        }

        /// <summary>
        /// Every cell in the screen starts here. The same layout is inflated with no parent, and it
        /// must have a LinearLayout as its root because of the cast.
        /// </summary>
        private View GenerateNewCell(int? cellWidth = null, bool isHeader = false)
        {
            var inflater = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.text_image_cell, null);

            if (cellWidth != null)
            {
                // Converts dip to pixels with rounding. For example, 65 dip at density 2.0 gives
                // (int)(130 + 0.5) = 130 pixels; 5 is then added, making the width 135. The height
                // of 40 dip gives 80 pixels.
                var scale = Resources.DisplayMetrics.Density;
                float dip = (int)cellWidth;
                var width = (int)(dip * scale + 0.5f);


                var tableRowLayoutParams = new TableRow.LayoutParams();
                tableRowLayoutParams.Width = width+5;
                tableRowLayoutParams.Height = (int)(RowHeight * Resources.DisplayMetrics.Density + 0.5f);
                
                // One LayoutParams instance is given to the first two children of the cell. Any
                // later children keep the parameters they were inflated with.
                inflater.GetChildAt(0).LayoutParameters = tableRowLayoutParams;
                inflater.GetChildAt(1).LayoutParameters = tableRowLayoutParams;
            }

            if (isHeader)
            {
                // Header cells share the app background colour, which is also used for the date
                // label in PopulateTable.
                inflater.SetBackgroundColor(AppColors.BackgroundColor.ToNative());
            }

            return inflater;
        }

        /// <summary>
        /// Appends one icon cell per column for a date header row. Bg, Weight, BloodPressure and
        /// Insulin also show their unit as subtext; the other columns show only the icon.
        /// </summary>
        private class HeaderRowPopulator : IRowPopulator
        {
            private readonly BgTrendTableActivity _activity;
            private readonly BgTrendTableViewModel _viewModel;
            private readonly TableRow _entryRow;
            public HeaderRowPopulator(BgTrendTableActivity activity, BgTrendTableViewModel viewModel, TableRow entryRow)
            {
                _activity = activity;
                _viewModel = viewModel;
                _entryRow = entryRow;
            }

            public void Bg()
            {
                _entryRow.AddView(_activity.CreateImageSubtextCell(BgCellWidth, Resource.Drawable.ic_header_bg_value, _viewModel.BgUnitString, true));
            }

            public void BgEvent()
            {
                // The positional true binds to isHeader in CreateImageCell, and the cell text
                // stays hidden.
                _entryRow.AddView(_activity.CreateImageCell(BgEventCellWidth, Resource.Drawable.ic_formDataBgEvent, true));
            }

            public void MealMetric()
            {
                _entryRow.AddView(_activity.CreateImageCell(MealMetricCellWidth, Resource.Drawable.ic_formDataMeal, true));
            }

            public void Medications()
            {
                _entryRow.AddView(_activity.CreateImageCell(MedicationsCellWidth, Resource.Drawable.ic_formDataMedication, true));
            }

            public void EnergyLevel()
            {
                // Passes the fixed level Five so the header shows one chosen state of the
                // energy-level drawable.
                _entryRow.AddView(_activity.CreateImageCell(EnergyLevelCellWidth, Resource.Drawable.ic_formDataEnergyLevel, true, (int)EnergyLevelType.Five));
            }

            public void Weight()
            {
                _entryRow.AddView(_activity.CreateImageSubtextCell(WeightCellWidth, Resource.Drawable.ic_header_weight_value, _viewModel.WeightUnitString, true));
            }

            public void BloodPressure()
            {
                _entryRow.AddView(_activity.CreateImageSubtextCell(BloodPressureCellWidth, Resource.Drawable.ic_formDataBp, _viewModel.BpUnitString, true));
            }

            public void HealthEvents()
            {
                _entryRow.AddView(_activity.CreateImageCell(HealthEventsCellWidth, Resource.Drawable.ic_formDataHealthEvents, true));
            }

            public void Insulin()
            {
                _entryRow.AddView(_activity.CreateImageSubtextCell(InsulinCellWidth, Resource.Drawable.ic_formDataInsulin, AppResources.EntryInsulinUnits, true));
            }

            public void Exercise()
            {
                _entryRow.AddView(_activity.CreateImageCell(ExerciseCellWidth, Resource.Drawable.ic_formDataExercise, true));
            }

            public void Notes()
            {
                _entryRow.AddView(_activity.CreateImageCell(NotesCellWidth, Resource.Drawable.ic_formDataNotes, true));
            }
        }

        /// <summary>
        /// Appends one value cell per column for a single logbook entry, using the same column
        /// widths as HeaderRowPopulator.
        /// </summary>
        private class DataRowPopulator : IRowPopulator
        {
            private readonly BgTrendTableActivity _activity;
            private readonly TrendTableDataRowViewModel _viewModel;
            private readonly TableRow _entryRow;
            public DataRowPopulator(BgTrendTableActivity activity, TrendTableDataRowViewModel viewModel, TableRow entryRow)
            {
                _activity = activity;
                _viewModel = viewModel;
                _entryRow = entryRow;
            }

            public void Bg()
            {
                // Hi/Lo is shown only for entries from a meter that have a MeterReading with a
                // flag set. The null check comes before the flag reads, and because of
                // short-circuiting it guards them. In every other case the numeric cell is used,
                // and that cell falls back to the placeholder when there is no value.
                var includeHiLo = _viewModel.Data.FromMeter && _viewModel.Data.MeterReading != null && (_viewModel.Data.MeterReading.MeterFlagHI || _viewModel.Data.MeterReading.MeterFlagLO);
                _entryRow.AddView(includeHiLo
                    ? _activity.CreateHiLoCell(BgCellWidth, _viewModel.Data)
                    : _activity.CreateBgDataCell(BgCellWidth, _viewModel));
            }

            public void BgEvent()
            {
                _entryRow.AddView(_activity.CreateEventDataCell(BgEventCellWidth, _viewModel.Data));
            }

            public void MealMetric()
            {
                _entryRow.AddView(_activity.CreateMealMetricDataCell(MealMetricCellWidth, _viewModel.Data));
            }

            public void Medications()
            {
                // Medication texts are projected into a list. SetTextForFields shows at most the
                // first two of them.
                _entryRow.AddView(_activity.SetTextForFields(MedicationsCellWidth, _viewModel.Data.Medications.Select(m => m.Text).ToList()));
            }

            public void EnergyLevel()
            {
                _entryRow.AddView(_activity.CreateEnergyLevelDataCell(EnergyLevelCellWidth, _viewModel.Data));
            }

            public void Weight()
            {
                _entryRow.AddView(_activity.CreateWeightDataCell(WeightCellWidth, _viewModel.Data));
            }

            public void BloodPressure()
            {
                _entryRow.AddView(_activity.CreateBloodPressureDataCell(BloodPressureCellWidth, _viewModel.Data));
            }

            public void HealthEvents()
            {
                // Health event titles are projected into a list. SetTextForFields shows at most
                // the first two of them.
                _entryRow.AddView(_activity.SetTextForFields(HealthEventsCellWidth, _viewModel.Data.HealthEvents.Select(h => h.Title).ToList()));
            }

            public void Insulin()
            {
                _entryRow.AddView(_activity.CreateInsulinDataCell(InsulinCellWidth, _viewModel.Data));
            }

            public void Exercise()
            {
                _entryRow.AddView(_activity.CreateExerciseDataCell(ExerciseCellWidth, _viewModel.Data));
            }

            public void Notes()
            {
                // Note texts are projected into a list. SetTextForFields shows at most the first
                // two of them.
                _entryRow.AddView(_activity.SetTextForFields(NotesCellWidth, _viewModel.Data.Notes.Select(n => n.Text).ToList()));
            }

        }
    }
}
