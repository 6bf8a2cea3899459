/*
 * Shows one TipTest as a scrolling table of seven days of paired blood glucose readings taken
 * before and after an event. Refresh first fills a separate column of row labels, then BuildTable
 * clears and rebuilds the whole TableLayout: a header row, a units row, one row per day, and an
 * averages row. Each day row starts with fixed before, after and change cells, then adds optional
 * columns in the view model's ColumnOrderList order, skipping columns whose Has…Column flag is
 * off. The header, units and day rows all walk the same order and flags, which keeps their cells
 * aligned. All data comes from the lazily created view model; pixel widths and the row height are
 * computed once in OnCreate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.ObleVo.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Math;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports;
using BgUnitToStringConverter = Telvimex.AccuChekConnect.Core.Presentation.Converters.BloodGlucoseUnitToStringConverter;
using LogBookEntry = Telvimex.AccuChekConnect.Core.DomainModel.LogBookEntry;
using TipTest = Telvimex.AccuChekConnect.Core.DomainModel.TipTest;

using Medication = Telvimex.AccuChekConnect.Core.DomainModel.Medication;
using HealthEvent = Telvimex.AccuChekConnect.Core.DomainModel.HealthEvent;
using BgRange = Telvimex.AccuChekConnect.Core.DomainModel.BgRange;
using Note = Telvimex.AccuChekConnect.Core.DomainModel.Note;
using ExerciseType = Telvimex.AccuChekConnect.Core.DomainModel.ExerciseType;
using ExerciseIntensity = Telvimex.AccuChekConnect.Core.DomainModel.Exercise.IntensityType;
using EnergyLevelType = Telvimex.AccuChekConnect.Core.DomainModel.EnergyLevelType;
using BgValue = Telvimex.AccuChekConnect.Core.DomainModel.BgValue;
using MealInfo = Telvimex.AccuChekConnect.Core.DomainModel.MealInfo;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests.Reports
{
    [Activity]
    public class TestingInPairsTableActivity : ActivityBase, ITipTabActivity
    {
        /// <summary>
        /// Row height in physical pixels, from Dprowheight and the screen density in OnCreate.
        /// Every data cell, and every icon drawn through SetCompoundDrawables, is sized from it.
        /// </summary>
        private int _rowHeightScale;

        /// <summary>
        /// Row height in density-independent pixels, before scaling by screen density.
        /// </summary>
        private const int Dprowheight = 42;

        /// <summary>
        /// Total table rows: index 0 is the header, 1 is units, 2 to 8 are days one to seven, and 9
        /// is the averages row. The row-label column is sized to the same count.
        /// </summary>
        private const int RowCount = 10;

        /// <summary>
        /// Only used as FourthColumnIndex - 1, which gives child index 2, the bottom text view of a
        /// two-line cell.
        /// </summary>
        private const int FourthColumnIndex = 3;

        /// <summary>
        /// One entry per test day, rebuilt on each BuildTable. It holds that day's pre and post
        /// logbook entries and the freshly inflated BG cells that show them.
        /// </summary>
        private List<EventEntryRow> _eventRowList;

        /// <summary>
        /// Pixel width per column type, filled in OnCreate. Every render method looks up its column
        /// here, so none of them may run before OnCreate.
        /// </summary>
        private Dictionary<ColumnType, ColumnWidth> _tableColumns;

        private TestingInPairsTableViewModel _viewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.TipHeader;

        /// <summary>
        /// Created on first access and cached, so GetViewModel and every later read share one
        /// instance.
        /// </summary>
        public TestingInPairsTableViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<TestingInPairsTableViewModel>());

        #region UI
        protected override System.ComponentModel.INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        /// <summary>
        /// Sets the layout and converts every dp size to pixels once. The table itself is built
        /// later by Refresh.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.TestingTable);

            // Adding 0.5 before truncating rounds to the nearest pixel. At density 2.625 this
            // gives 42 × 2.625 = 110.25, plus 0.5 is 110.75, stored as 110.
            _rowHeightScale = (int)(Dprowheight * Resources.DisplayMetrics.Density + 0.5f);
            // Widths are in dp scaled the same way as the row height. At density 2.0, an 80 dp
            // column becomes (int)(160 + 0.5) = 160 px.
            _tableColumns = new Dictionary<ColumnType, ColumnWidth>
            {
                { ColumnType.Pre, new ColumnWidth{Width = (int)(80 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.Post, new ColumnWidth{Width = (int)(80 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.Delta, new ColumnWidth{Width = (int)(90 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.MealMetric, new ColumnWidth{Width = (int)(80 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.EnergyLevel, new ColumnWidth{Width = (int)(40 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.HealthEvent, new ColumnWidth{Width = (int)(110 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.Medicine, new ColumnWidth{Width = (int)(110 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.Insulin, new ColumnWidth{Width = (int)(100 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.Exercise, new ColumnWidth{Width = (int)(90 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.BloodPressure, new ColumnWidth{Width = (int)(80 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.Weight, new ColumnWidth{Width = (int)(80 * Resources.DisplayMetrics.Density + 0.5f)}},
                { ColumnType.Notes, new ColumnWidth{Width = (int)(190 * Resources.DisplayMetrics.Density + 0.5f)}}
            };
        }

        /// <summary>
        /// Rebuilds both the row-label column and the table from the current view model. Both steps
        /// read ViewModel.Test, so test data must already be present.
        /// </summary>
        public void Refresh()
        {
            SetUpRowHeaders();
            BuildTable();
        }

        /// <summary>
        /// Only passes the test to the view model. Nothing on screen changes until Refresh runs
        /// again.
        /// </summary>
        public void SetTest(TipTest test)
        {
            ViewModel.SetData(test);
        }

        /// <summary>
        /// Clears the table and rebuilds every row from scratch, so repeated calls replace the old
        /// views rather than add to them.
        /// </summary>
        private void BuildTable()
        {
            TableLayout table = (TableLayout)FindViewById(Resource.Id.table);
            table.RemoveAllViews();

            // Rows are collected in an array and added to the table at the end in index order.
            // Rows 0, 1 and 9 are filled outside the day loop.
            TableRow[] tableRows = new TableRow[RowCount];
            tableRows[0] = GetHeaderRow();
            tableRows[1] = GetUnitsRow();

            // The event row list must exist before SetUpDataBoundViews, which iterates it to size,
            // fill and wire the BG cells.
            SetUpEventRowsList();

            SetUpDataBoundViews();

            // Covers table rows 2 to 8, which map to list index 0 to 6 for test days one to seven.
            // ViewModel.TipEntryPairs is indexed the same way, so it needs at least seven items.
            for (int i = 2; i < 2 + 7; i++)
            {
                int index = i - 2;

                TableRow tableRow = new TableRow(this);
                tableRow.AddView(_eventRowList[index].PreBg);
                tableRow.AddView(_eventRowList[index].PostBg);
                tableRow.AddView(_eventRowList[index].DeltaBg);

                // Optional columns follow ColumnOrderList, so their order on screen is set by the
                // view model. The same switch appears in GetHeaderRow and GetUnitsRow; any column
                // added here must be added there too, or cells will shift.
                foreach (LogBookEntryField order in ViewModel.ColumnOrderList)
                {
                    switch (order)
                    {
                        case LogBookEntryField.MealMetric:
                            if (ViewModel.HasMealMetricColumn)
                            {
                                // The table row index i, not the day number, is passed down. This
                                // makes the gray stripe parity of these cells differ from the blue
                                // and yellow BG cells of the same day.
                                tableRow.AddView(RenderMealMetric(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                        case LogBookEntryField.EnergyLevel:
                            if (ViewModel.HasEnergyLevelColumn)
                            {
                                tableRow.AddView(RenderEnergy(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                        case LogBookEntryField.Exercise:
                            if (ViewModel.HasExerciseColumn)
                            {
                                tableRow.AddView(RenderExercise(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                        case LogBookEntryField.Insulin:
                            if (ViewModel.HasInsulinColumn)
                            {
                                tableRow.AddView(RenderInsulin(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                        case LogBookEntryField.Medication:
                            if (ViewModel.HasMedicationsColumn)
                            {
                                tableRow.AddView(RenderMedication(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                        case LogBookEntryField.HealthState:
                            if (ViewModel.HasHealthEventsColumn)
                            {
                                tableRow.AddView(RenderHealthEvents(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                        case LogBookEntryField.BloodPressure:
                            if (ViewModel.HasBloodPressureColumn)
                            {
                                tableRow.AddView(RenderBloodPressure(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                        case LogBookEntryField.Weight:
                            if (ViewModel.HasWeightColumn)
                            {
                                tableRow.AddView(RenderWeight(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                        case LogBookEntryField.Notes:
                            if (ViewModel.HasNotesColumn)
                            {
                                tableRow.AddView(RenderNotes(i, ViewModel.TipEntryPairs[index]));
                            }

                            break;
                    }
                }

                tableRows[i] = tableRow;
            }

            // The averages row holds only the before, after and change cells; optional columns get
            // no average cell.
            tableRows[9] = GetAveragesRow();

            foreach (var row in tableRows)
            {
                table.AddView(row);
            }
        }

        /// <summary>
        /// Shows one of three meal forms. Calories and carbs appear as a converted amount with its
        /// unit text. Any other meal info appears as a meal size icon with no text.
        /// </summary>
        private LinearLayout RenderMealMetric(int rowIndex, TipEntryPair tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.MealMetric].Width, _rowHeightScale);
            var textCell = (TextView)cell.GetChildAt(0);

            // A meal with no value shows the empty-field text, and neither an amount nor an icon
            // is drawn.
            if (!tipEntryPair.Meal.HasValue())
            {
                textCell.Text = AppResources.EmptyField;
                return cell;
            }

            if (tipEntryPair.Meal.Info == MealInfo.Calories)
            {
                string conversionAmount = CalorieConverter.ConvertToDisplay(tipEntryPair.Meal.CalorieAmount, ViewModel.CalorieUnit);
                string calorieUnit = CalorieUnitToStringConverter.Convert(ViewModel.CalorieUnit);
                textCell.Text = $"{conversionAmount} {calorieUnit}";
                return cell;
            }

            if (tipEntryPair.Meal.Info == MealInfo.Carbs)
            {
                string convertedAmount = CarbConverter.ConvertToDisplay(tipEntryPair.Meal.CarbAmount, ViewModel.CarbUnit);
                string carbUnit = CarbDisplayUnitToStringConverter.Convert(ViewModel.CarbUnit);
                textCell.Text = $"{convertedAmount} {carbUnit}";
                return cell;
            }

            // This is the fallback for any MealInfo other than Calories or Carbs. The icon is
            // drawn square at row height on the right side of the text view.
            Drawable mealSizeDrawable = ResourcesHelper.GetDrawable(MealSizeDisplayHelper.GetMealSizeImageId(tipEntryPair.Meal.Size), Resources);
            // SetCompoundDrawables draws a drawable using the bounds it already has, so the bounds
            // must be set first or the icon will not show at the intended size.
            mealSizeDrawable.SetBounds(0, 0, _rowHeightScale, _rowHeightScale);
            textCell.SetCompoundDrawables(null, null, mealSizeDrawable, null);
            textCell.Text = string.Empty;
            return cell;
        }

        /// <summary>
        /// Shows an energy level icon when a level is set; EnergyLevelType.None gives the
        /// empty-field text.
        /// </summary>
        private LinearLayout RenderEnergy(int rowIndex, TipEntryPair tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.EnergyLevel].Width, _rowHeightScale);
            var textCell = (TextView)cell.GetChildAt(0);

            if (tipEntryPair.EnergyLevel != EnergyLevelType.None)
            {
                Drawable energyImageDrawable = ResourcesHelper.GetDrawable(EnergyLevelToIconConverter.Convert(tipEntryPair.EnergyLevel), Resources);
                energyImageDrawable.SetBounds(0, 0, _rowHeightScale, _rowHeightScale);
                textCell.SetCompoundDrawables(null, null, energyImageDrawable, null);
                textCell.Text = string.Empty;
                return cell;
            }

            textCell.Text = AppResources.EmptyField;
            return cell;
        }

        /// <summary>
        /// Uses three text views from the cell layout: child 0 for a single line, and children 1
        /// and 2 for a top and bottom line. It starts in single-line mode and switches to two lines
        /// only when it has two values to show.
        /// </summary>
        private LinearLayout RenderExercise(int rowIndex, TipEntryPair _tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.Exercise].Width, _rowHeightScale);
            var txtViewSmall = (TextView)cell.GetChildAt(0);
            var txtViewTop = (TextView)cell.GetChildAt(1);
            var txtViewBottom = (TextView)cell.GetChildAt(2);

            txtViewSmall.Visibility = ViewStates.Visible;
            txtViewTop.Visibility = ViewStates.Gone;
            txtViewBottom.Visibility = ViewStates.Gone;

            // The type is compared by Title rather than by reference, so any ExerciseType whose
            // title matches None counts as unset.
            bool exerciseTypeSet = _tipEntryPair.Exercise.Type.Title != ExerciseType.None.Title;
            bool exerciseDurationSet = _tipEntryPair.Exercise.Duration != null;
            bool exerciseIntensitySet = _tipEntryPair.Exercise.Intensity != ExerciseIntensity.NONE;

            if (!exerciseTypeSet && !exerciseDurationSet && !exerciseIntensitySet)
            {
                txtViewSmall.Text = AppResources.EmptyField;
                return cell;
            }

            // With only a type set, the single line shows its title. For example, a run with no
            // duration and no intensity shows just the type name.
            if (!exerciseIntensitySet && !exerciseDurationSet)
            {
                txtViewSmall.Text = _tipEntryPair.Exercise.Type.Title;
                return cell;
            }

            // Duration wins over intensity: when both are set, only the duration is shown. For
            // example, type set and duration 30 gives the title on top and "30" plus the minutes
            // label below.
            if (exerciseDurationSet)
            {
                string duration = $"{_tipEntryPair.Exercise.Duration} {AppResources.TipMinUnits}";

                if (exerciseTypeSet)
                {
                    txtViewTop.Text = _tipEntryPair.Exercise.Type.Title;
                    txtViewBottom.Text = duration;
                    txtViewSmall.Visibility = ViewStates.Gone;
                    txtViewTop.Visibility = ViewStates.Visible;
                    txtViewBottom.Visibility = ViewStates.Visible;
                    return cell;
                }
                txtViewSmall.Text = duration;
                return cell;
            }

            // Reached only when intensity is set and duration is not, because both unset returned
            // earlier.
            string intensity = ExerciseIntensityToStringConverter.Convert(_tipEntryPair.Exercise.Intensity);
            if (exerciseTypeSet)
            {
                txtViewTop.Text = _tipEntryPair.Exercise.Type.Title;
                txtViewBottom.Text = intensity;
                txtViewSmall.Visibility = ViewStates.Gone;
                txtViewTop.Visibility = ViewStates.Visible;
                txtViewBottom.Visibility = ViewStates.Visible;
                return cell;
            }
            txtViewSmall.Text = intensity;
            return cell;
        }

        /// <summary>
        /// A set SlotId is what marks insulin as present. The dose goes on the top line and the
        /// insulin type name on the bottom. Each branch sets all three visibilities.
        /// </summary>
        private LinearLayout RenderInsulin(int rowIndex, TipEntryPair tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.Insulin].Width, _rowHeightScale);
            var txtViewSmall = (TextView)cell.GetChildAt(0);
            var txtViewTop = (TextView)cell.GetChildAt(1);
            var txtViewBottom = (TextView)cell.GetChildAt(2);

            if (tipEntryPair.Insulin.SlotId.HasValue)
            {
                txtViewTop.Text = tipEntryPair.Insulin.Dose.ToString();
                txtViewBottom.Text = tipEntryPair.Insulin.Type.Name;
                txtViewSmall.Visibility = ViewStates.Gone;
                txtViewTop.Visibility = ViewStates.Visible;
                txtViewBottom.Visibility = ViewStates.Visible;
                return cell;
            }

            txtViewSmall.Text = AppResources.EmptyField;
            txtViewSmall.Visibility = ViewStates.Visible;
            txtViewTop.Visibility = ViewStates.Gone;
            txtViewBottom.Visibility = ViewStates.Gone;
            return cell;
        }

        /// <summary>
        /// Shows no medication as empty text, one as a single line, and two or more as two lines.
        /// Names beyond the second are not shown.
        /// </summary>
        private LinearLayout RenderMedication(int rowIndex, TipEntryPair tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.Medicine].Width, _rowHeightScale);
            var txtViewSmall = (TextView)cell.GetChildAt(0);
            var txtViewTop = (TextView)cell.GetChildAt(1);
            var txtViewBottom = (TextView)cell.GetChildAt(FourthColumnIndex - 1);

            txtViewSmall.Visibility = ViewStates.Visible;
            txtViewTop.Visibility = ViewStates.Gone;
            txtViewBottom.Visibility = ViewStates.Gone;

            if (tipEntryPair.Medications.IsEmpty())
            {
                txtViewSmall.Text = AppResources.EmptyField;
                return cell;
            }

            // Count() and the later Select each walk the sequence again after IsEmpty, so the
            // sequence must give the same items on every pass.
            if (tipEntryPair.Medications.Count() == 1)
            {
                txtViewSmall.Text = tipEntryPair.Medications.First().Text;
                return cell;
            }

            List<string> medicationNames = tipEntryPair.Medications.Select(m => m.Text).ToList();
            txtViewTop.Text = medicationNames[0];
            txtViewBottom.Text = medicationNames[1];
            txtViewSmall.Visibility = ViewStates.Gone;
            txtViewTop.Visibility = ViewStates.Visible;
            txtViewBottom.Visibility = ViewStates.Visible;
            return cell;
        }

        /// <summary>
        /// Uses the same zero, one, and two-or-more layout as RenderMedication, showing event
        /// titles. Titles after the second are dropped.
        /// </summary>
        private LinearLayout RenderHealthEvents(int rowIndex, TipEntryPair tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.HealthEvent].Width, _rowHeightScale);
            var txtViewSmall = (TextView)cell.GetChildAt(0);
            var txtViewTop = (TextView)cell.GetChildAt(1);
            var txtViewBottom = (TextView)cell.GetChildAt(2);

            txtViewSmall.Visibility = ViewStates.Visible;
            txtViewTop.Visibility = ViewStates.Gone;
            txtViewBottom.Visibility = ViewStates.Gone;

            if (tipEntryPair.HealthEvents.IsEmpty())
            {
                txtViewSmall.Text = AppResources.EmptyField;
                return cell;
            }

            if (tipEntryPair.HealthEvents.Count() == 1)
            {
                txtViewSmall.Text = tipEntryPair.HealthEvents.First().Title;
                return cell;
            }

            List<string> notes = tipEntryPair.HealthEvents.Select(m => m.Title).ToList();
            txtViewTop.Text = notes[0];
            txtViewBottom.Text = notes[1];
            txtViewSmall.Visibility = ViewStates.Gone;
            txtViewTop.Visibility = ViewStates.Visible;
            txtViewBottom.Visibility = ViewStates.Visible;
            return cell;
        }

        private LinearLayout RenderBloodPressure(int rowIndex, TipEntryPair tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.BloodPressure].Width, _rowHeightScale);
            var textCell = (TextView)cell.GetChildAt(0);

            // When a value is present, systolic and diastolic are each converted to the chosen
            // unit and joined with a slash, for example "120/80".
            if (!tipEntryPair.BloodPressure.HasValue)
            {
                textCell.Text = AppResources.EmptyField;
                return cell;
            }

            string systolic = BloodPressureConverter.ConvertToDisplay(tipEntryPair.BloodPressure.Systolic, ViewModel.BloodPressureUnit);
            string diastolic = BloodPressureConverter.ConvertToDisplay(tipEntryPair.BloodPressure.Diastolic, ViewModel.BloodPressureUnit);

            textCell.Text = $"{systolic}/{diastolic}";
            return cell;
        }

        /// <summary>
        /// A null weight shows the empty-field text; otherwise the weight is converted to the view
        /// model's weight unit.
        /// </summary>
        private LinearLayout RenderWeight(int rowIndex, TipEntryPair tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.Weight].Width, _rowHeightScale);
            var textCell = (TextView)cell.GetChildAt(0);

            textCell.Text = tipEntryPair.Weight == null
                ? AppResources.EmptyField
                : WeightConverter.ConvertToDisplay(tipEntryPair.Weight, ViewModel.WeightUnit);

            return cell;
        }

        /// <summary>
        /// Uses the same zero, one, and two-or-more layout as the medication column, showing note
        /// texts. Only the first two notes appear.
        /// </summary>
        private LinearLayout RenderNotes(int rowIndex, TipEntryPair tipEntryPair)
        {
            LinearLayout cell = InflateCellLayout(ColumnColor.Gray, rowIndex);

            cell.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.Notes].Width, _rowHeightScale);
            var txtViewSmall = (TextView)cell.GetChildAt(0);
            var txtViewTop = (TextView)cell.GetChildAt(1);
            var txtViewBottom = (TextView)cell.GetChildAt(2);

            txtViewSmall.Visibility = ViewStates.Visible;
            txtViewTop.Visibility = ViewStates.Gone;
            txtViewBottom.Visibility = ViewStates.Gone;

            if (tipEntryPair.Notes.IsEmpty())
            {
                txtViewSmall.Text = AppResources.EmptyField;
                return cell;
            }

            if (tipEntryPair.Notes.Count() == 1)
            {
                txtViewSmall.Text = tipEntryPair.Notes.First().Text;
                return cell;
            }

            List<string> notes = tipEntryPair.Notes.Select(m => m.Text).ToList();
            txtViewTop.Text = notes[0];
            txtViewBottom.Text = notes[1];
            txtViewSmall.Visibility = ViewStates.Gone;
            txtViewTop.Visibility = ViewStates.Visible;
            txtViewBottom.Visibility = ViewStates.Visible;
            return cell;
        }

        /// <summary>
        /// Fills the separate row-label column so each entry lines up with a table row: blank for
        /// the header, a blank layout for units, a date for each day, and the average label last.
        /// </summary>
        private void SetUpRowHeaders()
        {
            LinearLayout rowHeaders = (LinearLayout)FindViewById(Resource.Id.headers);
            rowHeaders.RemoveAllViews();

            LinearLayout firstCellInflater = InflateCellLayout(ColumnColor.Gray, 0);
            rowHeaders.AddView(firstCellInflater);
            TextView[] rowHeaderWrappers = new TextView[RowCount];

            rowHeaderWrappers[0] = (TextView)firstCellInflater.GetChildAt(0);
            rowHeaderWrappers[0].Text = string.Empty;

            // The units row label uses a different layout with no text view kept, so slot 1 stays
            // null and is never written.
            rowHeaders.AddView(LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null));
            rowHeaderWrappers[1] = null;

            // dayNumber is i - 1, so i = 2 labels day one. Using i + 1 for stripes keeps the
            // parity equal to the day number, matching the BG cells inflated with the day number
            // in SetUpEventRowsList.
            for (int i = 2; i < RowCount; i++)
            {
                LinearLayout cell = InflateCellLayout(ColumnColor.Gray, i + 1);
                rowHeaders.AddView(cell);

                rowHeaderWrappers[i] = (TextView)cell.GetChildAt(0);
                var dayNumber = i - 1;
                var preEvent = ViewModel.Test.GetPreEventEntryForDay(dayNumber);
                // A day with no pre-event entry shows the empty-field text instead of a date.
                rowHeaderWrappers[i].Text = preEvent != null
                    ? UIDateTimeFormatter.DateTimeWrapperToShortDateString(preEvent.Timestamp)
                    : AppResources.EmptyField;
            }

            // The last slot is written in the loop as well and then replaced here with the average
            // label.
            rowHeaderWrappers[9].Text = AppResources.TipAvg;
        }

        /// <summary>
        /// Builds the header row: text labels for before, after and change, then one icon cell per
        /// enabled optional column, in the same order BuildTable uses.
        /// </summary>
        private TableRow GetHeaderRow()
        {
            TableRow headersRow = new TableRow(this);

            LinearLayout beforeHeaderInflater = InflateCellLayout(ColumnColor.Gray, 0);
            GetTextView(beforeHeaderInflater).Text = AppResources.TipSharingReportBeforeColumn;
            headersRow.AddView(beforeHeaderInflater);

            LinearLayout afterHeaderInflater = InflateCellLayout(ColumnColor.Gray, 0);
            GetTextView(afterHeaderInflater).Text = AppResources.TipSharingReportAfterColumn;
            headersRow.AddView(afterHeaderInflater);

            LinearLayout differenceHeaderInflater = InflateCellLayout(ColumnColor.Gray, 0);
            ((TextView)differenceHeaderInflater.GetChildAt(0)).Text = AppResources.TipSharingReportChangeColumn;
            headersRow.AddView(differenceHeaderInflater);

            foreach (LogBookEntryField order in ViewModel.ColumnOrderList)
            {
                switch (order)
                {
                    case LogBookEntryField.MealMetric:
                        if (ViewModel.HasMealMetricColumn)
                        {
                            LinearLayout mealHeaderInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)mealHeaderInflater.GetChildAt(0), Resource.Drawable.icon_meal_blue);
                            headersRow.AddView(mealHeaderInflater);
                        }

                        break;
                    case LogBookEntryField.EnergyLevel:
                        if (ViewModel.HasEnergyLevelColumn)
                        {
                            LinearLayout energyLevelInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)energyLevelInflater.GetChildAt(0), Resource.Drawable.icon_tip_energylevelshighlow);
                            headersRow.AddView(energyLevelInflater);
                        }

                        break;
                    case LogBookEntryField.Exercise:
                        if (ViewModel.HasExerciseColumn)
                        {
                            LinearLayout exerciseInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)exerciseInflater.GetChildAt(0), Resource.Drawable.icon_exercise);
                            headersRow.AddView(exerciseInflater);
                        }

                        break;
                    case LogBookEntryField.Insulin:
                        if (ViewModel.HasInsulinColumn)
                        {
                            LinearLayout insulinInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)insulinInflater.GetChildAt(0), Resource.Drawable.icon_insulin_blue);
                            headersRow.AddView(insulinInflater);
                        }

                        break;
                    case LogBookEntryField.Medication:
                        if (ViewModel.HasMedicationsColumn)
                        {
                            LinearLayout medicationInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)medicationInflater.GetChildAt(0), Resource.Drawable.icon_medications_blue);
                            headersRow.AddView(medicationInflater);
                        }

                        break;
                    case LogBookEntryField.HealthState:
                        if (ViewModel.HasHealthEventsColumn)
                        {
                            LinearLayout healthEventInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)healthEventInflater.GetChildAt(0), Resource.Drawable.icon_healthevent_blue);
                            headersRow.AddView(healthEventInflater);
                        }

                        break;
                    case LogBookEntryField.BloodPressure:
                        if (ViewModel.HasBloodPressureColumn)
                        {
                            LinearLayout bloodPressureInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)bloodPressureInflater.GetChildAt(0), Resource.Drawable.icon_bp);
                            headersRow.AddView(bloodPressureInflater);
                        }

                        break;
                    case LogBookEntryField.Weight:
                        if (ViewModel.HasWeightColumn)
                        {
                            LinearLayout weightHeaderInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)weightHeaderInflater.GetChildAt(0), Resource.Drawable.icon_tip_scale);
                            headersRow.AddView(weightHeaderInflater);
                        }

                        break;
                    case LogBookEntryField.Notes:
                        if (ViewModel.HasNotesColumn)
                        {
                            LinearLayout notesHeaderInflater = InflateCellLayout(ColumnColor.Gray, 0);
                            SetImageOnCell((TextView)notesHeaderInflater.GetChildAt(0), Resource.Drawable.icon_tip_notes);
                            headersRow.AddView(notesHeaderInflater);
                        }

                        break;
                }
            }

            return headersRow;
        }

        /// <summary>
        /// Builds the units row. Only the after column shows the BG unit; before and change stay
        /// blank. Insulin, blood pressure and weight show their units, and other enabled columns
        /// get empty cells so later columns stay aligned.
        /// </summary>
        private TableRow GetUnitsRow()
        {
            TableRow unitsRow = new TableRow(this);

            LinearLayout beforeHeaderInflater = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.UnitsRowCell, null);
            unitsRow.AddView(beforeHeaderInflater);

            LinearLayout afterHeaderInflater = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.UnitsRowCell, null);
            GetTextView(afterHeaderInflater).Text = BgUnitToStringConverter.Convert(ViewModel.BgUnit);
            unitsRow.AddView(afterHeaderInflater);

            LinearLayout changeHeaderInflater = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.UnitsRowCell, null);
            unitsRow.AddView(changeHeaderInflater);

            foreach (LogBookEntryField order in ViewModel.ColumnOrderList)
            {
                switch (order)
                {
                    case LogBookEntryField.Insulin:
                        if (ViewModel.HasInsulinColumn)
                        {
                            // The ColumnOrderList switch uses different case order from
                            // BuildTable, but the cells still follow ColumnOrderList, so alignment
                            // holds.
                            LinearLayout insulinTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(insulinTemplate).Text = AppResources.EntryInsulinUnits;
                            unitsRow.AddView(insulinTemplate);
                        }

                        break;
                    case LogBookEntryField.BloodPressure:
                        if (ViewModel.HasBloodPressureColumn)
                        {
                            LinearLayout bpTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(bpTemplate).Text = BloodPressureUnitToStringConverter.Convert(ViewModel.BloodPressureUnit);
                            unitsRow.AddView(bpTemplate);
                        }

                        break;
                    case LogBookEntryField.Weight:
                        if (ViewModel.HasWeightColumn)
                        {
                            LinearLayout weightTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(weightTemplate).Text = WeightUnitToStringConverter.Convert(ViewModel.WeightUnit);
                            unitsRow.AddView(weightTemplate);
                        }

                        break;
                    case LogBookEntryField.EnergyLevel:
                        if (ViewModel.HasEnergyLevelColumn)
                        {
                            LinearLayout energyLevelTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(energyLevelTemplate).Text = string.Empty;
                            unitsRow.AddView(energyLevelTemplate);
                        }

                        break;
                    case LogBookEntryField.Exercise:
                        if (ViewModel.HasExerciseColumn)
                        {
                            LinearLayout exerciseTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(exerciseTemplate).Text = string.Empty;
                            unitsRow.AddView(exerciseTemplate);
                        }

                        break;
                    case LogBookEntryField.HealthState:
                        if (ViewModel.HasHealthEventsColumn)
                        {
                            LinearLayout healthEventTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(healthEventTemplate).Text = string.Empty;
                            unitsRow.AddView(healthEventTemplate);
                        }

                        break;
                    case LogBookEntryField.MealMetric:
                        if (ViewModel.HasMealMetricColumn)
                        {
                            LinearLayout mealTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(mealTemplate).Text = string.Empty;
                            unitsRow.AddView(mealTemplate);
                        }

                        break;
                    case LogBookEntryField.Medication:
                        if (ViewModel.HasMedicationsColumn)
                        {
                            LinearLayout medicationTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(medicationTemplate).Text = string.Empty;
                            unitsRow.AddView(medicationTemplate);
                        }

                        break;
                    case LogBookEntryField.Notes:
                        if (ViewModel.HasNotesColumn)
                        {
                            LinearLayout notesTemplate = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.RowHeaderBlank, null);
                            GetTextView(notesTemplate).Text = string.Empty;
                            unitsRow.AddView(notesTemplate);
                        }

                        break;
                }
            }

            return unitsRow;
        }

        /// <summary>
        /// Builds the averages row from the test statistics. Before and after averages get range
        /// colors and icons; the change average is shown as plain text.
        /// </summary>
        private TableRow GetAveragesRow()
        {
            TableRow avgRow = new TableRow(this);

            // Passing RowCount (10) as the row number gives even parity, so these cells take the
            // darker stripe layout.
            LinearLayout preAvgInflater = InflateCellLayout(ColumnColor.Blue, RowCount);
            BgStatsValue preEventAvg = ViewModel.TipTestStatistics.GetPreEventAverageBg();
            if (preEventAvg.HasValue)
            {
                SetAndStyleBgText(preEventAvg.Value, preEventAvg.Range, preAvgInflater);
            }
            else
            {
                BlankBgText(preAvgInflater);
            }

            LinearLayout postAvgInflater = InflateCellLayout(ColumnColor.Blue, RowCount);
            BgStatsValue postEventAvg = ViewModel.TipTestStatistics.GetPostEventAverageBg();
            if (postEventAvg.HasValue)
            {
                SetAndStyleBgText(postEventAvg.Value, postEventAvg.Range, postAvgInflater);
            }
            else
            {
                BlankBgText(postAvgInflater);
            }

            LinearLayout deltaAvgInflater = InflateCellLayout(ColumnColor.Yellow, RowCount);
            BgStatsValue deltaEventAvg = ViewModel.TipTestStatistics.GetDeltaAverageBg();
            if (deltaEventAvg.HasValue)
            {
                // The change average sets only the text, so its color and icon stay as the
                // inflated yellow layout has them.
                deltaAvgInflater.FindViewById<TextView>(Resource.Id.txtViewLogbookDay).Text = deltaEventAvg.Value.DisplayValue();
            }
            else
            {
                BlankBgText(deltaAvgInflater);
            }

            avgRow.AddView(preAvgInflater);
            avgRow.AddView(postAvgInflater);
            avgRow.AddView(deltaAvgInflater);
            return avgRow;
        }

        /// <summary>
        /// Pairs each of the seven days with its pre and post entries, either of which may be null,
        /// and with newly inflated cells. The day number is passed as stripe parity, so blue and
        /// yellow cells alternate by day.
        /// </summary>
        private void SetUpEventRowsList()
        {
            TipTest test = ViewModel.Test;
            _eventRowList = new List<EventEntryRow>
            {
                new EventEntryRow(test.GetPreEventEntryForDay(1), test.GetPostEventEntryForDay(1), InflateCellLayout(ColumnColor.Blue, 1), InflateCellLayout(ColumnColor.Blue, 1), InflateCellLayout(ColumnColor.Yellow, 1)),
                new EventEntryRow(test.GetPreEventEntryForDay(2), test.GetPostEventEntryForDay(2), InflateCellLayout(ColumnColor.Blue, 2), InflateCellLayout(ColumnColor.Blue, 2), InflateCellLayout(ColumnColor.Yellow, 2)),
                new EventEntryRow(test.GetPreEventEntryForDay(3), test.GetPostEventEntryForDay(3), InflateCellLayout(ColumnColor.Blue, 3), InflateCellLayout(ColumnColor.Blue, 3), InflateCellLayout(ColumnColor.Yellow, 3)),
                new EventEntryRow(test.GetPreEventEntryForDay(4), test.GetPostEventEntryForDay(4), InflateCellLayout(ColumnColor.Blue, 4), InflateCellLayout(ColumnColor.Blue, 4), InflateCellLayout(ColumnColor.Yellow, 4)),
                new EventEntryRow(test.GetPreEventEntryForDay(5), test.GetPostEventEntryForDay(5), InflateCellLayout(ColumnColor.Blue, 5), InflateCellLayout(ColumnColor.Blue, 5), InflateCellLayout(ColumnColor.Yellow, 5)),
                new EventEntryRow(test.GetPreEventEntryForDay(6), test.GetPostEventEntryForDay(6), InflateCellLayout(ColumnColor.Blue, 6), InflateCellLayout(ColumnColor.Blue, 6), InflateCellLayout(ColumnColor.Yellow, 6)),
                new EventEntryRow(test.GetPreEventEntryForDay(7), test.GetPostEventEntryForDay(7), InflateCellLayout(ColumnColor.Blue, 7), InflateCellLayout(ColumnColor.Blue, 7), InflateCellLayout(ColumnColor.Yellow, 7))
            };
        }

        /// <summary>
        /// Must run after SetUpEventRowsList and before the day rows are assembled, because
        /// BuildTable adds these same cell views to each row.
        /// </summary>
        private void SetUpDataBoundViews()
        {
            _eventRowList.ForEach(SetViewForEventEntry);
        }

        /// <summary>
        /// Each BG cell is blanked first and then filled only if an entry exists. This way a
        /// missing reading shows the empty field, a hidden icon and black text.
        /// </summary>
        private void SetViewForEventEntry(EventEntryRow eventEntryView)
        {
            eventEntryView.PreBg.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.Pre].Width, _rowHeightScale);
            eventEntryView.PreBg.Clickable = true;
            // Tapping runs the view model's command with the day's pre entry, which is passed as
            // is even when it is null.
            eventEntryView.PreBg.Click += (_, __) => { ViewModel.OnPreEventClicked.Execute(eventEntryView.PreEventEntry); };
            BlankBgText(eventEntryView.PreBg);
            if (eventEntryView.PreEventEntry != null)
            {
                SetAndStyleBgText(eventEntryView.PreEventEntry, eventEntryView.PreBg);
            }

            eventEntryView.PostBg.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.Post].Width, _rowHeightScale);
            eventEntryView.PostBg.Clickable = true;
            eventEntryView.PostBg.Click += (_, __) => { ViewModel.OnPostEventClicked.Execute(eventEntryView.PostEventEntry); };
            BlankBgText(eventEntryView.PostBg);
            if (eventEntryView.PostEventEntry != null)
            {
                SetAndStyleBgText(eventEntryView.PostEventEntry, eventEntryView.PostBg);
            }

            eventEntryView.DeltaBg.LayoutParameters = new TableRow.LayoutParams(_tableColumns[ColumnType.Delta].Width, _rowHeightScale);
            BlankBgText(eventEntryView.DeltaBg);
            // The change is computed only when both readings of the day exist. Otherwise the delta
            // cell keeps the blank text set just above.
            if (eventEntryView.PreEventEntry != null && eventEntryView.PostEventEntry != null)
            {
                // The delta comes from the statistics object, and its Value is displayed without
                // range styling.
                var deltaBgValue = ViewModel.TipTestStatistics.GetDeltaForBgValues(eventEntryView.PreEventEntry.BgValue, eventEntryView.PostEventEntry.BgValue);
                eventEntryView.DeltaBg.FindViewById<TextView>(Resource.Id.txtViewLogbookDay).Text = deltaBgValue.Value.DisplayValue();
            }
        }

        /// <summary>
        /// Looks up the range for a single logbook entry through the view model, then uses the
        /// shared styling overload.
        /// </summary>
        private void SetAndStyleBgText(LogBookEntry entry, LinearLayout cell)
        {
            SetAndStyleBgText(entry.BgValue, ViewModel.GetRange(entry), cell);
        }

        /// <summary>
        /// Writes the displayed value, colors the text by range, and sets the small range icon. The
        /// cell layout must contain both txtViewLogbookDay and imgViewBgValue.
        /// </summary>
        private void SetAndStyleBgText(BgValue bgValue, BgRange bgRange, LinearLayout cell)
        {
            var txtViewLogbookDay = cell.FindViewById<TextView>(Resource.Id.txtViewLogbookDay);
            txtViewLogbookDay.Text = bgValue.DisplayValue();
            txtViewLogbookDay.SetTextColor(ResourcesHelper.GetColor(BgRangeDisplayHelper.TranslateBgRangeToColor(bgRange), Resources));
            var imageView = cell.FindViewById<ImageView>(Resource.Id.imgViewBgValue);
            BgRangeDisplayHelper.SetSmallBgImage(imageView, bgRange);
        }

        /// <summary>
        /// Resets a BG cell to its empty state. It hides the icon without removing it, so the cell
        /// keeps its size.
        /// </summary>
        private void BlankBgText(LinearLayout cell)
        {
            var txtViewLogbookDay = cell.FindViewById<TextView>(Resource.Id.txtViewLogbookDay);
            txtViewLogbookDay.Text = AppResources.EmptyField;
            var imageView = cell.FindViewById<ImageView>(Resource.Id.imgViewBgValue);
            imageView.Visibility = ViewStates.Invisible;
            txtViewLogbookDay.SetTextColor(ResourcesHelper.GetColor(Resource.Color.Black, Resources));
        }

        /// <summary>
        /// Shows an icon instead of text: the drawable is sized to a row-height square, placed at
        /// the right, and the text is cleared.
        /// </summary>
        private void SetImageOnCell(TextView cell, int imageId)
        {
            Drawable image = ResourcesHelper.GetDrawable(imageId, Resources);
            image.SetBounds(0, 0, _rowHeightScale, _rowHeightScale);
            cell.SetCompoundDrawables(null, null, image, null);
            cell.Text = string.Empty;
        }

        /// <summary>
        /// Picks a cell layout from the column color and the parity of rowNumber, so even and odd
        /// rows alternate backgrounds. Gray is for plain cells, Blue for BG value cells and Yellow
        /// for change cells.
        /// </summary>
        private LinearLayout InflateCellLayout(ColumnColor type, int rowNumber)
        {
            switch (type)
            {
                case ColumnColor.Gray:
                    if (rowNumber % 2 == 0)
                    {
                        return (LinearLayout)LayoutInflater.Inflate(Resource.Layout.MedGrayRowCell, null);
                    }

                    return (LinearLayout)LayoutInflater.Inflate(Resource.Layout.PlainRowCell, null);
                case ColumnColor.Blue:
                    if (rowNumber % 2 == 0)
                    {
                        return (LinearLayout)LayoutInflater.Inflate(Resource.Layout.DarkGrayRowCell, null);
                    }

                    return (LinearLayout)LayoutInflater.Inflate(Resource.Layout.LightGrayRowCell, null);
                case ColumnColor.Yellow:
                    if (rowNumber % 2 == 0)
                    {
                        return (LinearLayout)LayoutInflater.Inflate(Resource.Layout.WeirdSquigglePattern, null);
                    }

                    return (LinearLayout)LayoutInflater.Inflate(Resource.Layout.WeirdSquigglePattern2, null);
                default:
                    return (LinearLayout)LayoutInflater.Inflate(Resource.Layout.TestingRowBackground, null);
            }
        }

        /// <summary>
        /// Finds the label in a cell: either the first child itself, or the first child of a nested
        /// LinearLayout. In any other case it returns a new TextView that is not in the cell, so
        /// text set on it does not appear.
        /// </summary>
        private TextView GetTextView(LinearLayout rowCellLayout)
        {
            View rowCell = rowCellLayout.GetChildAt(0);
            TextView textCell = new TextView(this);
            if (rowCell is TextView)
            {
                textCell = (TextView)rowCell;
            }
            else if (rowCell is LinearLayout)
            {
                textCell = (TextView)((LinearLayout)rowCell).GetChildAt(0);
            }
            return textCell;
        }
        #endregion

        /// <summary>
        /// Holds a column width in pixels, already scaled by density.
        /// </summary>
        private class ColumnWidth
        {
            public int Width { get; set; }
        }

        /// <summary>
        /// Links one day's pre and post entries to the three views that show them. Click handlers
        /// and the delta calculation read the entries from here.
        /// </summary>
        private class EventEntryRow
        {
            public LogBookEntry PreEventEntry { get; private set; }

            public LogBookEntry PostEventEntry { get; private set; }

            public LinearLayout PreBg { get; private set; }

            public LinearLayout PostBg { get; private set; }

            public LinearLayout DeltaBg { get; private set; }

            public EventEntryRow(
                LogBookEntry preEventEntry,
                LogBookEntry postEventEntry,
                LinearLayout preBg,
                LinearLayout postBg,
                LinearLayout deltaBg)
            {
                this.PreEventEntry = preEventEntry;
                this.PostEventEntry = postEventEntry;
                PreBg = preBg;
                PostBg = postBg;
                DeltaBg = deltaBg;
            }
        }

        /// <summary>
        /// Chooses a background layout family in InflateCellLayout. Each color has its own layouts
        /// for even and odd rows.
        /// </summary>
        private enum ColumnColor
        {
            Gray,
            Blue,
            Yellow
        }

        /// <summary>
        /// Keys for _tableColumns, one per column that gets a fixed pixel width.
        /// </summary>
        private enum ColumnType
        {
            Pre,

            Post,

            Delta,

            MealMetric,

            EnergyLevel,

            HealthEvent,

            Medicine,

            Insulin,

            Exercise,

            BloodPressure,

            Weight,

            Notes
        }
    }

}
