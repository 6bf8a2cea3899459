/*
 * Shows one logbook entry as a read-only dialog summary and offers close, edit, delete and picture
 * viewing. Each time the activity resumes, UpdateView clears its bindings and rebuilds the table.
 * It adds the blood glucose row first, then walks the view model's FieldOrder and, through a
 * dictionary of display methods, adds a row for each field that has data or attached pictures.
 * Rows are inflated from a layout and filled by widget controls created by reflection. Picture
 * lists are stored as Java-wrapped tags on views so that the viewPictures handler can read them
 * back. The button handlers call view model commands and finish the activity, and _returnResult
 * survives instance-state saves.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Autofac;
using Java.Interop;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.ObleVo.Android.Presentation.Logbook.CustomControls;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook.CustomControls;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Picture = Telvimex.AccuChekConnect.Core.DomainModel.Picture;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook
{

    /// <summary>
    /// Because these configuration changes are declared as handled, rotation and keyboard changes
    /// do not recreate the activity, so fields such as _returnResult keep their values in memory.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Holo.Light.Dialog", Exported = false,
        WindowSoftInputMode = SoftInput.StateUnchanged, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class LogBookEntryPopUpActivity : ActivityBase
    {
        /// <summary>
        /// Relative size for the unit line under a value; 0.5 draws the units at half the size of
        /// the digits.
        /// </summary>
        private const float Unitsscale = 0.5f;
        /// <summary>
        /// Bundle key under which _returnResult is saved and restored.
        /// </summary>
        private const string ReturnResult = @"RETURN_RESULT";

        private TableLayout _tableLayout;
        private LinearLayout _pageView;
        private string _bgUnit;
        /// <summary>
        /// Starts as Ok and changes only when restored from saved state; CloseClicked hands it to
        /// SetResult.
        /// </summary>
        private int _returnResult = (int)Result.Ok;
        private IUserSettings _userSettings;
        private LogBookEntryPopUpViewModel _viewModel;
        public LogBookEntryPopUpViewModel ViewModel
        {
            // Created lazily on first access and cached, so every later call sees the same view
            // model instance.
            get { return _viewModel ?? (_viewModel = CreateViewModel<LogBookEntryPopUpViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Restores the result code only when a saved bundle actually contains the key;
            // otherwise the Ok default stays.
            if (savedInstanceState != null && savedInstanceState.ContainsKey(ReturnResult))
            {
                _returnResult = savedInstanceState.GetInt(ReturnResult);
            }

            // Must run before SetContentView, because Android rejects window feature requests once
            // content has been set.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.activity_logbook_entry_popup);
            _pageView = FindViewById<LinearLayout>(Resource.Id.pop_up_pageview);
            // Sets a default result so that leaving the activity without pressing close still
            // reports Ok.
            SetResult(Result.Ok);

            // The unit text is resolved once here and reused by every blood glucose string built
            // later in UpdateView.
            var displayUnits = ContainerScope.Resolve<IDisplayUnits>();
            _bgUnit = BloodGlucoseUnitToStringConverter.Convert(displayUnits.BgUnit);
            _userSettings = ContainerScope.Resolve<IUserSettings>();

        }

        protected override void OnResume()
        {
            base.OnResume();
            UpdateView();
        }

        private void UpdateView()
        {
            // Clearing first keeps repeated resumes from stacking duplicate bindings on the same
            // entry.
            Bindings.Clear();
            var logBookEntry = ViewModel.LogBookEntryViewModel.Data;

            // The delete button is disabled whenever the entry carries a recommendation, and the
            // binding re-applies this as HasRecommendation changes.
            Bindings.OneWayBind(logBookEntry,
                e => e.HasRecommendation,
                hasRecommendation =>
                {
                    _pageView.FindViewById<Button>(Resource.Id.pop_up_multi_button_delete_entry).Enabled =
                        !hasRecommendation;
                });

            _tableLayout = (TableLayout)_pageView.FindViewById(Resource.Id.pop_up_table);
            // Rows are rebuilt from scratch on each resume, so the old ones are removed to avoid
            // duplicates.
            _tableLayout.RemoveAllViews();

            var dateView = (TextView)FindViewById(Resource.Id.pop_up_date_text_view);

            // With no timestamp the date text is left as it was rather than blanked.
            if (logBookEntry.Timestamp != null)
            {
                dateView.Text = LogBookEntryDisplayHelper.GetPopUpLongTimeDisplay(logBookEntry);
            }
            // The left compound drawable is explicitly cleared in the other branch, so a rebuilt
            // view cannot keep a stale indicator.
            if (logBookEntry.StructuredTestType != StructuredTestType.None)
            {
                AddStructuredTestStatus(dateView);
            }
            else
            {
                dateView.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
            }

            // The split-layout blood glucose row is added before any field row, so it is always
            // child 0 of the table.
            LabeledImageRow bgImageRow = GetNewRow(true);
            var bgTextView = (TextView)_pageView.FindViewById(Resource.Id.pop_up_bg_text_view);
            var bgDotView = (ImageView)_pageView.FindViewById(Resource.Id.pop_up_bg_dot_image_view);
            AddBgEvent(bgImageRow);
            // Meter HI/LO flags take priority over the numeric reading; manual entries always use
            // the numeric display.
            if ((logBookEntry.FromMeter &&
                    (logBookEntry.MeterReading.MeterFlagHI || logBookEntry.MeterReading.MeterFlagLO)))
            {
                SetBgDisplay(bgTextView, bgDotView, logBookEntry.MeterReading.MeterFlagHI,
                    logBookEntry.MeterReading.MeterFlagLO);
            }
            else
            {
                SetBgDisplay(bgTextView, bgDotView);
            }
            SetPictures(bgImageRow.Row, Picture.PictureType.Bg);

            // Fields in FieldOrder that have no entry in this dictionary are silently skipped.
            Dictionary<LogBookEntryField, Action> displayActions = GetFieldsDictionary();

            foreach (LogBookEntryField row in ViewModel.LogBookEntryViewModel.FieldOrder)
            {
                if (displayActions.ContainsKey(row))
                {
                    displayActions[row].Invoke();
                }
            }

            // Padding is removed from the first and last rows. The blood glucose row guarantees at
            // least one child, and when it is the only row both calls hit that same row.
            _tableLayout.GetChildAt(0).SetPadding(0, 0, 0, 0);
            _tableLayout.GetChildAt(_tableLayout.ChildCount - 1).SetPadding(0, 0, 0, 0);

            _pageView.FindViewById<Button>(Resource.Id.pop_up_multi_button_cancel).Text =
                AppResources.LogbookItemClose;
            Button editButton = (Button)_pageView.FindViewById(Resource.Id.pop_up_multi_button_edit_entry);
            Button deleteButton = (Button)_pageView.FindViewById(Resource.Id.pop_up_multi_button_delete_entry);

            editButton.Text = AppResources.LogbookItemEdit;
            deleteButton.Text = AppResources.LogbookItemDelete;
            // Edit and delete availability come from the access rights check on the current entry
            // data.
            editButton.Enabled = ViewModel.LogBookEntryViewModel.AccessRights.CanEdit(ViewModel.LogBookEntryViewModel.Data);
            deleteButton.Enabled = ViewModel.LogBookEntryViewModel.AccessRights.CanDelete(ViewModel.LogBookEntryViewModel.Data);
        }

        /// <summary>
        /// A new dictionary is built on each call, mapping each field to the method that may add
        /// its row.
        /// </summary>
        private Dictionary<LogBookEntryField, Action> GetFieldsDictionary()
        {
            var dict = new Dictionary<LogBookEntryField, Action>
            {
                { LogBookEntryField.Meal, DisplayMealInfo },
                { LogBookEntryField.Insulin, DisplayInsulin },
                { LogBookEntryField.Exercise, DisplayExercise },
                { LogBookEntryField.HealthState, DisplayHealthState },
                { LogBookEntryField.EnergyLevel, DisplayEnergyLevel },
                { LogBookEntryField.Medication, DisplayMedications },
                { LogBookEntryField.BloodPressure, DisplayBloodPressure },
                { LogBookEntryField.Weight, DisplayWeight },
                { LogBookEntryField.Notes, DisplayNotes }
            };
            return dict;
        }

        private void DisplayMealInfo()
        {
            // The row appears when meal data exists or when a meal picture is attached even
            // without data.
            if (ViewModel.LogBookEntryViewModel.Data.Meal.HasValue() || HasPictureOfType(Picture.PictureType.Meal))
            {
                // The advisor layout is used only when the advisor is on, the recommendation is
                // displayable, it is an EAT recommendation, and it was not cancelled. Every other
                // case falls through to the generic widget below.
                if (ViewModel.LogBookEntryViewModel.AdvisorEnabled && ViewModel.LogBookEntryViewModel.Data.HasDisplayableRecommendation)
                {
                    if (ViewModel.LogBookEntryViewModel.Data.RecommendationAction.RecType == RecommendationAction.RecommendationType.EAT && !ViewModel.LogBookEntryViewModel.Data.RecommendationAction.WasRecommendationCanceled())
                    {
                        // The row is built by hand here so that RenderAdvisor can be used in place
                        // of Render.
                        var row = (TableRow)View.Inflate(this, Resource.Layout.layout_logbook_entry, null);
                        var widget = new MealMetricWidgetControl(this, row, _userSettings);
                        SetRowPictures(row, widget, Picture.PictureType.Meal);
                        // RenderAdvisor is called only when a recommended carb amount exists;
                        // otherwise the row is added with pictures only.
                        if (ViewModel.LogBookEntryViewModel.Data.RecommendationAction.RecCarbEat.HasValue)
                        {
                            widget.RenderAdvisor(ViewModel.LogBookEntryViewModel.Data.RecommendationAction);
                        }
                        _tableLayout.AddView(row);
                        return;
                    }
                }
                DisplayWidget<MealMetricWidgetControl>(Picture.PictureType.Meal, _userSettings);
            }
        }

        private void DisplayInsulin()
        {
            // A selected insulin slot or an insulin picture is enough to show the row.
            if (ViewModel.LogBookEntryViewModel.Data.Insulin.SlotId.HasValue ||
                HasPictureOfType(Picture.PictureType.Insulin))
            {
                if (ViewModel.LogBookEntryViewModel.AdvisorEnabled && ViewModel.LogBookEntryViewModel.Data.HasDisplayableRecommendation)
                {
                    // Insulin takes the advisor path for every recommendation type except EAT,
                    // which is the meal row's case.
                    if (ViewModel.LogBookEntryViewModel.Data.RecommendationAction.RecType !=
                        RecommendationAction.RecommendationType.EAT)
                    {
                        var row = (TableRow)View.Inflate(this, Resource.Layout.layout_logbook_entry, null);
                        var widget = new InsulinWidgetControl(this, row);
                        SetRowPictures(row, widget, Picture.PictureType.Insulin);
                        // Advisor rendering needs an actual insulin amount; without one the row
                        // keeps only its pictures.
                        if (ViewModel.LogBookEntryViewModel.Data.RecommendationAction.ActualInsulin.HasValue)
                        {
                            widget.RenderAdvisor(ViewModel.LogBookEntryViewModel, true);
                        }
                        _tableLayout.AddView(row);
                        return;
                    }
                }
                DisplayWidget<InsulinWidgetControl>(Picture.PictureType.Insulin);
            }
        }

        private void DisplayExercise()
        {
            if (ViewModel.LogBookEntryViewModel.Data.Exercise != null)
            {
                // Shown when the exercise type's title differs from the localized "none" title, or
                // when a duration, an intensity other than NONE, or an exercise picture exists.
                if (!ViewModel.LogBookEntryViewModel.Data.Exercise.Type.Title.Equals(AppResources.Exercise_None) ||
               (ViewModel.LogBookEntryViewModel.Data.Exercise.Duration.HasValue ||
                ViewModel.LogBookEntryViewModel.Data.Exercise.Intensity != Exercise.IntensityType.NONE ||
                HasPictureOfType(Picture.PictureType.Exercise)))
                {
                    DisplayWidget<ExerciseWidgetControl>(Picture.PictureType.Exercise);
                }
            }
        }

        private void DisplayHealthState()
        {
            // Health state and energy level rows carry no pictures, so they use the overload
            // without a picture type.
            if (ViewModel.LogBookEntryViewModel.Data.HealthEvents.Any())
            {
                DisplayWidget<HealthStateWidgetControl>();
            }
        }

        private void DisplayEnergyLevel()
        {
            if (ViewModel.LogBookEntryViewModel.Data.EnergyLevelType != EnergyLevelType.None)
            {
                DisplayWidget<EnergyLevelWidgetControl>();
            }
        }

        private void DisplayMedications()
        {
            if (ViewModel.LogBookEntryViewModel.Data.Medications.Any() ||
                HasPictureOfType(Picture.PictureType.Medications))
            {
                DisplayWidget<MedicationWidgetControl>(Picture.PictureType.Medications);
            }
        }

        public void DisplayBloodPressure()
        {
            if (ViewModel.LogBookEntryViewModel.Data.BloodPressure.HasValue ||
                HasPictureOfType(Picture.PictureType.BloodPressure))
            {
                DisplayWidget<BloodPressureWidgetControl>(Picture.PictureType.BloodPressure, _userSettings);
            }
        }

        public void DisplayWeight()
        {
            if (ViewModel.LogBookEntryViewModel.Data.Weight != null ||
                HasPictureOfType(Picture.PictureType.Weight))
            {
                DisplayWidget<WeightWidgetControl>(Picture.PictureType.Weight, _userSettings);
            }
        }

        public void DisplayNotes()
        {
            if (ViewModel.LogBookEntryViewModel.Data.Notes.Any() ||
                HasPictureOfType(Picture.PictureType.Notes))
            {
                DisplayWidget<NotesWidgetControl>(Picture.PictureType.Notes);
            }
        }

        /// <summary>
        /// Activator.CreateInstance needs T to have a constructor taking (this activity, TableRow).
        /// A missing one fails only at runtime.
        /// </summary>
        private void DisplayWidget<T>(Picture.PictureType? field = null) where T : LogbookEntryWidget
        {
            var row = (TableRow)View.Inflate(this, Resource.Layout.layout_logbook_entry, null);
            var widget = (T)Activator.CreateInstance(typeof(T), new object[] { this, row });

            // A null field means the widget gets no picture handling at all.
            if (field != null)
            {
                SetRowPictures(row, widget, (Picture.PictureType)field);
            }

            widget.Render(ViewModel.LogBookEntryViewModel);
            _tableLayout.AddView(row);
        }

        /// <summary>
        /// Same as the overload above, but T must have a constructor that also takes IUserSettings
        /// as a third argument.
        /// </summary>
        private void DisplayWidget<T>(Picture.PictureType? field, IUserSettings userSettings) where T : LogbookEntryWidget
        {
            var row = (TableRow)View.Inflate(this, Resource.Layout.layout_logbook_entry, null);
            var widget = (T)Activator.CreateInstance(typeof(T), new object[] { this, row, userSettings });

            if (field != null)
            {
                SetRowPictures(row, widget, (Picture.PictureType)field);
            }

            widget.Render(ViewModel.LogBookEntryViewModel);
            _tableLayout.AddView(row);
        }

        private bool HasPictureOfType(Picture.PictureType type)
        {
            // True when at least one of the entry's pictures is associated with the given field.
            return ViewModel.LogBookEntryViewModel.Data.Pictures.Any(p => p.AssociatedEntry == type);
        }

        /// <summary>
        /// Turns on dashes for empty values, passes the picture flag and list to the widget, and
        /// tags the row with the list so ViewPictures can read it back.
        /// </summary>
        private void SetRowPictures(TableRow row, LogbookEntryWidget widget, Picture.PictureType type)
        {
            var pictures = ViewModel.LogBookEntryViewModel.Data.Pictures.Where(p => p.AssociatedEntry == type);
            widget.SetShowDashesIfNull(true);
            widget.SetPicture(pictures.Any(), pictures.ToList());
            if (pictures.Any()) row.Tag = pictures.ToList().ToJavaObject();
        }

        /// <summary>
        /// Used for meter HI/LO readings: the range dot is hidden and the formatted HI/LO text
        /// replaces the number.
        /// </summary>
        private void SetBgDisplay(TextView bgText, ImageView bgDot, bool meterFlagHi, bool meterFlagLo)
        {
            bgDot.Visibility = ViewStates.Invisible;
            bgText.TextFormatted = FormattingHelper.GetFormattedHILOString(meterFlagHi, meterFlagLo, Context);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Stores the result code so that the restore in OnCreate can recover it.
            outState.PutInt(ReturnResult, _returnResult);
        }

        [Export("closeClicked")]
        public virtual void CloseClicked(View view)
        {
            // Reports the stored result code, which is Ok unless a different one was restored.
            SetResult((Result)_returnResult);
            Finish();
        }

        [Export("editClicked")]
        public virtual void EditClicked(View view)
        {
            // Runs the edit command and closes the popup, so it is not left underneath whatever
            // the command opens.
            ViewModel.LogBookEntryViewModel.EditEntryCommand.Execute(null);
            Finish();
        }

        [Export("deleteClicked")]
        public virtual async void DeleteClicked(View view)
        {
            // ConfigureAwait(true) resumes on the UI thread, where Finish must run. If deletion
            // fails or is declined, the popup stays open.
            if (await ViewModel.LogBookEntryViewModel.TryDeleteEntry().ConfigureAwait(true))
            {
                Finish();
            }
        }

        /// <summary>
        /// The new row is attached to the table right away, so rows appear in the order this method
        /// is called.
        /// </summary>
        private LabeledImageRow GetNewRow(bool isSplit)
        {
            TableRow tableRow;
            if (!isSplit)
            {
                // isSplit picks the split variant of the row layout; both variants must contain
                // the left-side text and image views.
                tableRow = (TableRow)LayoutInflater.Inflate(Resource.Layout.layout_logbook_entry, null);
            }
            else
            {
                tableRow = (TableRow)LayoutInflater.Inflate(Resource.Layout.layout_logbook_entry_split, null);
            }

            _tableLayout.AddView(tableRow);
            var row = tableRow.FindViewById<TextView>(Resource.Id.row_left_side_text_view);
            var image = tableRow.FindViewById<ImageView>(Resource.Id.row_left_side_image_view);
            return new LabeledImageRow(row, image, tableRow);
        }

        private void AddBgEvent(LabeledImageRow labeledImageRow)
        {
            // Looks up an icon by BG event value; a null entry means the event has no icon and
            // only the label is set.
            var imageResource = BgEventImagesHelper.Images[ViewModel.LogBookEntryViewModel.Data.BgEventValue];
            if (imageResource != null)
            {
                var drawable = ResourcesHelper.GetDrawable((int)imageResource, Resources);
                labeledImageRow.ImageView.SetImageDrawable(drawable);
            }

            labeledImageRow.TextView.Text = BgEventToStringConverter.Convert(ViewModel.LogBookEntryViewModel.Data.BgEventValue);
        }

        /// <summary>
        /// With a value, digits are colored by range and a small range image is set on the dot.
        /// Without one, the empty-field placeholder is shown with the units still underneath.
        /// </summary>
        private void SetBgDisplay(TextView textView, ImageView bgDot)
        {
            SpannableString fetText = null;
            bgDot.Visibility = ViewStates.Invisible;
            if (ViewModel.LogBookEntryViewModel.Data.BgValue.HasBgValue)
            {
                string bgValue = ViewModel.LogBookEntryViewModel.Data.BgValue.DisplayValue();
                fetText = GetFormattedBgString(bgValue, _bgUnit);
                BgRangeDisplayHelper.SetSmallBgImage(bgDot, ViewModel.LogBookEntryViewModel.BgRange);
            }
            else
            {
                fetText = AppendAndScaleDownUnitString(AppResources.EmptyField, _bgUnit);
            }

            textView.TextFormatted = fetText;
        }

        /// <summary>
        /// Example: digits "120" with units "mg/dL" give "120\nmg/dL". A Low range colors only
        /// indices 0 to 3, other ranges color all 9 characters, and bold is always applied to
        /// indices 0 to 3.
        /// </summary>
        private SpannableString GetFormattedBgString(string bgDigits, string bgUnits)
        {
            Color bgValueColor =
                ResourcesHelper.GetColor(BgRangeDisplayHelper.TranslateBgRangeToColor(ViewModel.LogBookEntryViewModel.BgRange), Resources);
            SpannableString spannableString = AppendAndScaleDownUnitString(bgDigits, bgUnits);

            if (ViewModel.LogBookEntryViewModel.BgRange == BgRange.Low)
            {
                //For Low values, only colour the digits but not the units
                spannableString.SetSpan(new ForegroundColorSpan(bgValueColor), 0, bgDigits.Length,
                    SpanTypes.ExclusiveExclusive);
            }
            else
            {
                //for other values, colour the digits and the units
                spannableString.SetSpan(new ForegroundColorSpan(bgValueColor), 0, spannableString.Length(),
                    SpanTypes.ExclusiveExclusive);
            }

            spannableString.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, bgDigits.Length, default(SpanTypes));

            return spannableString;
        }

        /// <summary>
        /// Example: "5.6" with "mmol/L" gives "5.6\nmmol/L". unitsStart is 4 (skipping the
        /// newline), unitsEnd is 10, and those six characters are drawn at half size.
        /// </summary>
        private SpannableString AppendAndScaleDownUnitString(string displayText, string units)
        {
            SpannableString result = new SpannableString(displayText + "\n" + units);
            int unitsStart = displayText.Length + 1;
            int unitsEnd = result.Length();
            result.SetSpan(new RelativeSizeSpan(Unitsscale), unitsStart, unitsEnd, SpanTypes.ExclusiveExclusive);
            return result;
        }

        private void AddStructuredTestStatus(TextView textView)
        {
            // An Unconfirmed structured test shows the data-issue indicator; every other type
            // shows the non-issue one.
            Drawable image = ResourcesHelper.GetDrawable(
                ViewModel.StructuredTestType == StructuredTestType.Unconfirmed
                    ? Resource.Drawable.Indicator_color_data_issue
                    : Resource.Drawable.Indicator_color_data_non_issue, Resources);
            textView.SetCompoundDrawablesWithIntrinsicBounds(image, null, null, null);
        }

        /// <summary>
        /// Returns false and leaves the header icon hidden when the field has no pictures, unless
        /// the icon was already tagged earlier.
        /// </summary>
        private bool SetPictures(TableRow row, Picture.PictureType field)
        {
            var allPics = ViewModel.LogBookEntryViewModel.Data.Pictures;
            var imageView = row.FindViewById<ImageView>(Resource.Id.pop_up_header_image_view);
            imageView.Visibility = ViewStates.Gone;

            if (imageView.Tag != null)
            {
                imageView.Visibility = ViewStates.Visible;
            }

            var pictures = allPics.Where(pic => pic.AssociatedEntry == field);

            if (!pictures.Any())
            {
                return false;
            }
            imageView.Visibility = ViewStates.Visible;
            imageView.SetImageDrawable(ResourcesHelper.GetDrawable(Resource.Drawable.photo_logbook_entry_popup, Resources));

            // On first use both the icon and the row get this field's pictures. With an existing
            // tag, the icon's list grows by these pictures while the row tag holds only this
            // field's. Example: one tagged picture plus two new ones gives the icon three and the
            // row two.
            if (imageView.Tag == null)
            {
                imageView.Tag = pictures.ToList().ToJavaObject();
                row.Tag = pictures.ToList().ToJavaObject();
            }
            else
            {
                List<Picture> currentPictures = imageView.Tag.ToNetObject<List<Picture>>();
                currentPictures.AddRange(pictures);
                imageView.Tag = currentPictures.ToList().ToJavaObject();
                row.Tag = pictures.ToList().ToJavaObject();
            }

            return true;
        }

        [Export("viewPictures")]
        public void ViewPictures(View v)
        {
            // Views with no picture tag ignore the click.
            if (v.Tag == null)
            {
                return;
            }
            // Unwraps the Java tag set by SetRowPictures or SetPictures back into the picture list
            // for the command.
            List<Picture> pictures = v.Tag.ToNetObject<List<Picture>>();
            ViewModel.LogBookEntryViewModel.ShowPicturesCommand.Execute(pictures);
        }

        protected override MenuViewModel GetMenuItems()
        {
            // The popup shows no menu items, no action-bar back button and an empty title.
            return MenuHelper.MenuIrrelevant();
        }

        protected override bool HasActionBarBackButton
        {
            get { return false; }
        }

        protected override string LabelTitle
        {
            get { return string.Empty; }
        }


        /// <summary>
        /// Groups the label, icon and row of one table row so callers can reach them without
        /// further view lookups.
        /// </summary>
        private class LabeledImageRow
        {
            public TextView TextView { get; private set; }
            public ImageView ImageView { get; private set; }
            public TableRow Row { get; private set; }

            public LabeledImageRow(TextView textView, ImageView imageView, TableRow row)
            {
                TextView = textView;
                ImageView = imageView;
                Row = row;
            }
        }
    }

}
