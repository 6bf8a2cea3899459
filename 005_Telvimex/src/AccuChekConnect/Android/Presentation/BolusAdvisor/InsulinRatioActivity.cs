/*
 * Lets the user review and edit three bolus advisor settings (the carb ratio, the insulin
 * sensitivity and the maximum single dose), then confirm them and finish. Each setting appears as
 * a sentence built from a localized template: its {n} placeholders are replaced by highlighted
 * values, and one-way bindings rebuild a sentence whenever the matching view model values change.
 * Tapping a value opens an edit dialog, which swaps the decimal separator for comma cultures,
 * validates the text through the view model and writes the parsed values back. That write fires
 * the binding again. The Finish button rechecks every setting in order and reopens the editor of
 * the first invalid one before it calls Finish.
 */
using System;
using Telvimex.AccuChekConnect.Android;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Android.Text.Method;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation;
using Splat;
using AColor = Android.Graphics.Color;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Java.Interop;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// Locked to portrait and opened without the soft keyboard. The keyboard is requested only when
    /// an edit dialog is shown.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class InsulinRatioActivity : AdvisorWizardBaseActivity
    {
        #region Fields

        /// <summary>
        /// The edit dialog currently in use. All three editors store their dialog here, and their
        /// button handlers dismiss whatever this field holds when they run.
        /// </summary>
        AlertDialog editDialog;
        /// <summary>
        /// Matches placeholders such as {0} or {12}. Splitting on it leaves the literal text
        /// between them, so "a {0} b {1} c" gives "a ", " b " and " c".
        /// </summary>
        Regex _parameterPattern = new Regex(@"{\d+}");

        #endregion

        #region Private members

        /// <summary>
        /// Created on the first read of ViewModel and then reused, so bindings, click handlers and
        /// dialogs all work on one instance.
        /// </summary>
        private CarbInsulinRatioSetupViewModel _viewModel;

        [InjectView(Resource.Id.carbTitle)]
        private TextView _carbTitle;

        [InjectView(Resource.Id.carbText)]
        private TextView _carbText;

        [InjectView(Resource.Id.insulinSensitivityTitle)]
        private TextView _insulinSensitivityTitle;

        [InjectView(Resource.Id.insulinSensitivityText)]
        private TextView _insulinSensitivityText;

        [InjectView(Resource.Id.maxDoseTitle)]
        private TextView _maxDoseTitle;

        [InjectView(Resource.Id.maxDoseText)]
        private TextView _maxDoseText;

        // Confirm
        [InjectView(Resource.Id.confirmCheck)]
        private CheckBox _confirmCheck;

        [InjectView(Resource.Id.confirmText)]
        private TextView _confirmText;

        // Navigation
        [InjectView(Resource.Id.backButton)]
        private Button _backButton;

        [InjectView(Resource.Id.nextButton)]
        private Button _nextButton;

        #endregion

        #region Private Methods

        /// <summary>
        /// Index 0 is the text before the first placeholder and index n is the text after
        /// placeholder n-1, so a template with k placeholders yields k+1 pieces.
        /// </summary>
        private string[] SplitParameteredResourceString(string resourceText)
        {
            return _parameterPattern.Split(resourceText);
        }

        private void LocalizeStaticStrings()
        {
            _carbTitle.Text = AppResources.CarbRatio;

            _insulinSensitivityTitle.Text = AppResources.DefaultRatiosInsulinSensitivityTitle;

            _maxDoseTitle.Text = AppResources.MaxSingleDoseTitle;

            _confirmText.Text = AppResources.ConfirmationOfRatioSettings;

            _backButton.Text = AppResources.BackButton;
            _nextButton.Text = AppResources.Finish;
        }

        /// <summary>
        /// Fallback for an unset carb or glucose field. It matches whether that unit is entered
        /// with a decimal place.
        /// </summary>
        private string GetDefaultForValue(bool isDecimal)
        {
            if (isDecimal)
            {
                return "0.0";
            }
            else
            {
                return "0";
            }
        }

        #endregion

        #region Protected Methods

        protected override bool HasActionBarBackButton
        {
            get
            {
                return true;
            }
        }

        protected override string LabelTitle
        {
            get
            {
                return AppResources.Advisor;
            }
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuModel;
        }

        #endregion

        #region Public Methods

        public CarbInsulinRatioSetupViewModel ViewModel
        {
            get
            {
                return _viewModel ??
                    (_viewModel = CreateViewModel<CarbInsulinRatioSetupViewModel>());
            }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.CarbInsulinRatioSetup);

            // Static labels are set first. The three Update calls then fill in the value sentences
            // once, and the bindings keep them current afterwards.
            LocalizeStaticStrings();

            // Setup the clickable text in the Carb Text View
            UpdateCarbText();

            // Setup the clickable text in the Insulin Sensitivity text View
            UpdateInsulinSensitivityText();

            // Setup the clickable text in the MaxInsulinDose Text View
            UpdateMaxDoseText();

            // bind carb ratio
            Bindings.OneWayBind(ViewModel, vm => vm.CarbRatioInsulin, vm => vm.CarbRatioCarb, UpdateCarbText);

            // bind insulin sensitivity
            Bindings.OneWayBind(ViewModel, vm => vm.InsulinRatioInsulin, vm => vm.InsulinRatioBg, UpdateInsulinSensitivityText);

            // bind max bolus
            Bindings.OneWayBind(ViewModel, vm => vm.MaxInsulinDose, UpdateMaxDoseText);

            // Set up the next button to check with the viewmodel for validity before continuing.
            _nextButton.Click += (object sender, EventArgs e) =>
            {
                // Checks the settings in on-screen order. The first failure shows the view model's
                // message and, for the three values, reopens that value's editor, because these
                // methods are called directly with a null view. Finish runs only when all four
                // checks pass.
                if (!ViewModel.IsValidCarbRatio(ViewModel.CarbRatioInsulin, ViewModel.CarbRatioCarb))
                {
                    Toast.MakeText(this, ViewModel.ValidationMessage, ToastLength.Short).Show();
                    this.CarbRatioTextClick(null);
                    return;
                }

                if (!ViewModel.IsValidInsulinRatio(ViewModel.InsulinRatioInsulin, ViewModel.InsulinRatioBg))
                {
                    Toast.MakeText(this, ViewModel.ValidationMessage, ToastLength.Short).Show();
                    this.InsulinSensitivityTextClick(null);
                    return;
                }

                // Convert.ToDecimal turns an unset dose into 0 before the check.
                if (!ViewModel.IsValidMaxBolus(Convert.ToDecimal(ViewModel.MaxInsulinDose)))
                {
                    Toast.MakeText(this, ViewModel.ValidationMessage, ToastLength.Short).Show();
                    this.MaxBolusTextClick(null);
                    return;
                }

                // A missing confirmation only shows the message, since the checkbox on this screen
                // is how the user confirms.
                if (!ViewModel.HasConfirmedSettings())
                {
                    Toast.MakeText(this, ViewModel.ValidationMessage, ToastLength.Short).Show();
                    return;
                }

                ViewModel.Finish();
            };

            // Only the text colour tracks IsConfirmed. The button stays clickable, and the click
            // handler makes the real check.
            Bindings.OneWayBind(ViewModel, vm => vm.IsConfirmed, (readyToContinue) =>
            {
                _nextButton.SetTextColor(readyToContinue ?
                    ResourcesHelper.GetColor(Resource.Color.button_text_enabled, Resources)
                    : ResourcesHelper.GetColor(Resource.Color.button_text_disabled, Resources));
            });

            Bindings.BindChecked(ViewModel, vm => vm.IsConfirmed, _confirmCheck);

            // Tapping the label flips the view model value, and the checkbox binding above then
            // updates the box to match.
            _confirmText.Click += delegate
            {
                ViewModel.IsConfirmed = !ViewModel.IsConfirmed;
            };

            _backButton.Click += delegate
            {
                OnBackPressed();
            };
        }

        #endregion

        #region Click Handlers

        /// <summary>
        /// Exported to Java under this name so the Java side can reach it, for example through an
        /// onClick in a layout. The Finish handler also calls it with null, and v is not read.
        /// </summary>
        [Export("carbRatioTextClick")]
        public void CarbRatioTextClick(View v)
        {
            // Closes an editor that is still open before the shared field is replaced, for
            // instance when the Finish handler reopens this editor.
            if (editDialog != null)
            {
                editDialog.Dismiss();
                editDialog = null;
            }

            var builder = new AlertDialog.Builder(this);

            var dialogView = LayoutInflater.Inflate(Resource.Layout.BolusAdvisorEditCarbRatio, null);
            var carbEditContainer = dialogView.FindViewById(Resource.Id.carbContainer);
            var insulinEditText = dialogView.FindViewById<EditText>(Resource.Id.InsulinEditText);
            var carbEditText = carbEditContainer.FindViewById<EditText>(Resource.Id.CarbEditText);
            var carbUnit = carbEditContainer.FindViewById<TextView>(Resource.Id.carbUnit);
            var unitLabel = dialogView.FindViewById<TextView>(Resource.Id.UnitLabel);

            // Select-all on focus lets typing replace the prefilled value instead of appending to
            // it.
            carbEditText.SetSelectAllOnFocus(true);
            insulinEditText.SetSelectAllOnFocus(true);
            insulinEditText.ConfigureKeyboardFiltersForInsulinInBolusAdvice();

            builder.SetTitle(AppResources.CarbRatio);

            // Existing values are prefilled. An unset insulin amount starts blank, and an unset
            // carb amount starts at the unit's zero default, "0" or "0.0".
            insulinEditText.Text = ViewModel.CarbRatioInsulin.HasValue ? ViewModel.CarbRatioInsulin.Value.ToString("F1") : "";
            // The stored carb amount is converted to the view model's current carb unit for
            // display.
            carbEditText.Text = ViewModel.CarbRatioCarb != null ? CarbConverter.ConvertToDisplay(ViewModel.CarbRatioCarb, ViewModel.CarbUnit) : GetDefaultForValue(ViewModel.IsCarbDecimal);
            carbEditText.ConfigureKeyboardFiltersForCarb(ViewModel.IsCarbDecimal);
            carbEditText.RequestFocus();

            carbUnit.Text = ViewModel.CarbUnitDisplay;
            unitLabel.Text = AppResources.EntryInsulinUnits;

            builder.SetView(dialogView);

            builder.SetPositiveButton(AppResources.Set, (sender, e) =>
            {
                // The keyboard is closed before the texts are read and the dialog goes away.
                this.HideKeyboard(dialogView);

                string carbRatioInsulin = insulinEditText.Text;
                string carbRatioCarb = carbEditText.Text;

                // When the UI culture uses a comma separator, dots become commas before validation
                // and parsing, so "1.5" becomes "1,5".
                if (CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator == ",")
                {
                    carbRatioInsulin = carbRatioInsulin.Replace(".", ",");
                    carbRatioCarb = carbRatioCarb.Replace(".", ",");
                }

                // Values are written only after the view model accepts both strings. On failure
                // only the validation message is shown and nothing is stored.
                if (ViewModel.IsValidCarbRatio(carbRatioInsulin, carbRatioCarb))
                {
                    // Setting these properties fires the one-way binding, which rebuilds the carb
                    // sentence. The carb amount is stored in the view model's current carb unit.
                    ViewModel.CarbRatioInsulin = Double.Parse(carbRatioInsulin);
                    ViewModel.CarbRatioCarb = new Carb(Decimal.Parse(carbRatioCarb), ViewModel.CarbUnit);
                    editDialog.Dismiss();
                    editDialog = null;
                }
                else
                {
                    Toast.MakeText(this, ViewModel.ValidationMessage, ToastLength.Short).Show();
                }
            });

            //Adding cancel button
            builder.SetNegativeButton(AppResources.CancelButton, (sender, e) =>
            {
                this.HideKeyboard(dialogView);
                editDialog.Dismiss();
                editDialog = null;
            });

            editDialog = builder.Create();

            // Once the dialog is on screen, the soft keyboard is requested for the field that
            // holds focus, which here is the carb field.
            editDialog.ShowEvent += (sender, e) =>
            {
                var mgr = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                mgr.ShowSoftInput(editDialog.CurrentFocus, ShowFlags.Implicit);
            };

            editDialog.Show();
        }

        /// <summary>
        /// Builds the same kind of editor as CarbRatioTextClick, for insulin units against a
        /// glucose amount. The glucose field reuses the carbContainer, CarbEditText and carbUnit
        /// ids inside its own layout.
        /// </summary>
        [Export("insulinSensitivityTextClick")]
        public void InsulinSensitivityTextClick(View v)
        {
            var builder = new AlertDialog.Builder(this);
            var dialogView = LayoutInflater.Inflate(Resource.Layout.BolusAdvisorEditInsulinSensitivity, null);
            var bgEditContainer = dialogView.FindViewById(Resource.Id.carbContainer);
            var bgEditText = bgEditContainer.FindViewById<EditText>(Resource.Id.CarbEditText);
            var insulinEditText = dialogView.FindViewById<EditText>(Resource.Id.InsulinEditText);
            var unitLabel = dialogView.FindViewById<TextView>(Resource.Id.UnitLabel);
            var bgUnit = dialogView.FindViewById<TextView>(Resource.Id.carbUnit);

            bgEditText.SetSelectAllOnFocus(true);
            bgEditText.ConfigureKeyboardFiltersForBg(ViewModel.IsBloodGlucoseDecimal);

            insulinEditText.SetSelectAllOnFocus(true);
            insulinEditText.ConfigureKeyboardFiltersForInsulinInBolusAdvice();

            builder.SetTitle(AppResources.DefaultRatiosInsulinSensitivityTitle);

            // "N1" gives one decimal place with group separators, so 1234.5 shows as "1,234.5"
            // under an English culture.
            insulinEditText.Text = ViewModel.InsulinRatioInsulin.HasValue ? ViewModel.InsulinRatioInsulin.Value.ToString("N1") : "";
            // An unset glucose value starts at "0" or "0.0", depending on whether glucose is
            // entered with a decimal place.
            bgEditText.Text = ViewModel.InsulinRatioBg != null ? BgToStringConverter.ConvertToDisplay(ViewModel.InsulinRatioBg, ViewModel.BgUnit) : GetDefaultForValue(ViewModel.IsBloodGlucoseDecimal);
            bgEditText.RequestFocus();

            unitLabel.Text = AppResources.EntryInsulinUnits;
            bgUnit.Text = ViewModel.BgUnitDisplay;

            builder.SetView(dialogView);

            builder.SetPositiveButton(AppResources.Set, (sender, e) =>
            {
                this.HideKeyboard(dialogView);

                string isValues = insulinEditText.Text;
                string bgValues = bgEditText.Text;

                if (CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator == ",")
                {
                    isValues = isValues.Replace(".", ",");
                    bgValues = bgValues.Replace(".", ",");
                }

                if (ViewModel.IsValidInsulinRatio(isValues, bgValues))
                {
                    ViewModel.InsulinRatioInsulin = Double.Parse(isValues);
                    // The glucose amount is stored as a Bg in the view model's current glucose
                    // unit, which also triggers UpdateInsulinSensitivityText through its binding.
                    ViewModel.InsulinRatioBg = new Bg(Decimal.Parse(bgValues), ViewModel.BgUnit);

                    editDialog.Dismiss();
                }
                else
                {
                    Toast.MakeText(this, ViewModel.ValidationMessage, ToastLength.Short).Show();
                }
            });

            //Adding cancel button
            builder.SetNegativeButton(AppResources.CancelButton, (sender, e) =>
            {
                // Dismiss keyboard
                this.HideKeyboard(dialogView);

                editDialog.Dismiss();
            });

            editDialog = builder.Create();

            editDialog.ShowEvent += (sender, e) =>
            {
                var mgr = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                mgr.ShowSoftInput(editDialog.CurrentFocus, ShowFlags.Implicit);
            };

            editDialog.Show();
        }

        /// <summary>
        /// A single-field editor for the largest dose. It follows the same validate-then-store
        /// pattern as the other two editors.
        /// </summary>
        [Export("maxBolusTextClick")]
        public void MaxBolusTextClick(View v)
        {
            var builder = new AlertDialog.Builder(this);
            var dialogView = LayoutInflater.Inflate(Resource.Layout.BolusAdvisorEditMaxDose, null);
            builder.SetTitle(AppResources.MaxSingleDoseTitle);

            var insulinEditText = dialogView.FindViewById<EditText>(Resource.Id.InsulinEditText);
            var unitLabel = dialogView.FindViewById<TextView>(Resource.Id.UnitLabel);
            unitLabel.Text = AppResources.EntryInsulinUnits;

            insulinEditText.ConfigureKeyboardFiltersForInsulinInBolusAdvice();
            // Shown in the current culture's number format, and fully selected below so that
            // typing replaces it.
            insulinEditText.Text = ViewModel.MaxInsulinDose.HasValue ? ViewModel.MaxInsulinDose.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
            insulinEditText.SelectAll();
            builder.SetView(dialogView);

            builder.SetPositiveButton(AppResources.Set, (sender, e) =>
            {
                this.HideKeyboard(dialogView);

                string maxValues = insulinEditText.Text;

                if (CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator == ",")
                {
                    maxValues = maxValues.Replace(".", ",");
                }

                // This form of the check takes the raw text, while the Finish handler checks a
                // decimal.
                if (ViewModel.IsValidMaxBolus(maxValues))
                {
                    // Storing the dose fires the binding that rebuilds the max dose sentence.
                    ViewModel.MaxInsulinDose = Double.Parse(maxValues);
                    editDialog.Dismiss();
                }
                else
                {
                    Toast.MakeText(this, ViewModel.ValidationMessage, ToastLength.Short).Show();
                }
            });

            //Adding cancel button
            builder.SetNegativeButton(AppResources.CancelButton, (sender, e) =>
            {
                this.HideKeyboard(dialogView);
                editDialog.Dismiss();
            });

            editDialog = builder.Create();

            editDialog.ShowEvent += (sender, e) =>
            {
                var mgr = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                mgr.ShowSoftInput(editDialog.CurrentFocus, ShowFlags.Implicit);
            };

            editDialog.Show();
        }

        /// <summary>
        /// Builds the carb sentence from pieces 1 to 3 of the template, so the template needs at
        /// least three placeholders, and the text before the first placeholder is not added. The
        /// insulin amount and the carb amount go in as highlighted spans, and the carb unit label
        /// fills the third slot.
        /// </summary>
        public void UpdateCarbText()
        {
            var ssb = new SpannableStringBuilder();

            var arrayCarb = SplitParameteredResourceString(AppResources.DefaultRatiosCarbRatioClickableText);

            // Four non-breaking spaces keep a visible highlighted gap while no carb amount is set,
            // and the line cannot wrap inside it.
            var carbString = new string('\u00A0', 4);
            if (ViewModel.IsCarbsSet)
            {
                var format = ViewModel.IsCarbDecimal ? " {0:0.0} " : " {0} ";
                carbString = string.Format(format, CarbConverter.ConvertToDisplay(ViewModel.CarbRatioCarb, ViewModel.CarbUnit));
            }

            // Start and end are read before and after each append, so the span covers exactly the
            // appended value and its padding spaces.
            int start = ssb.Length();
            ssb.Append(string.Format(" {0} ", ViewModel.CarbRatioInsulin.HasValue ? ViewModel.CarbRatioInsulin.Value.ToString("F1") : string.Empty));
            int end = ssb.Length();
            // The background colour marks the parts of the sentence that hold values.
            ssb.SetSpan(new BackgroundColorSpan(AppColors.BackgroundColor.ToNative()), start, end, 0);

            ssb.Append(arrayCarb[1]);

            start = ssb.Length();
            ssb.Append(carbString);
            end = ssb.Length();
            ssb.SetSpan(new BackgroundColorSpan(AppColors.BackgroundColor.ToNative()), start, end, 0);

            ssb.Append(arrayCarb[2]);
            ssb.Append(ViewModel.CarbUnitDisplay);
            ssb.Append(arrayCarb[3]);

            _carbText.TextFormatted = ssb;
        }

        /// <summary>
        /// Builds the insulin sensitivity sentence the same way as UpdateCarbText: insulin amount,
        /// template piece 1, glucose amount, piece 2, glucose unit label, piece 3.
        /// </summary>
        public void UpdateInsulinSensitivityText()
        {
            var ssb = new SpannableStringBuilder();

            var arrayIS = SplitParameteredResourceString(AppResources.DefaultRatiosInsulinSensitivityClickableText);

            // An unset insulin amount leaves just the two padding spaces, which are still
            // highlighted.
            string insulinString = string.Format(" {0} ", ViewModel.InsulinRatioInsulin.HasValue ? ViewModel.InsulinRatioInsulin.Value.ToString("F1") : string.Empty);
            var bgEditText = new string('\u00A0', 4);
            if (ViewModel.IsBgInsulinSet)
            {
                var format = ViewModel.IsBloodGlucoseDecimal ? " {0:0.0} " : " {0} ";
                // A format such as "0.0" only applies when the converter's result is a number. For
                // a string it is passed through as is.
                bgEditText = string.Format(format, BgToStringConverter.ConvertToDisplay(ViewModel.InsulinRatioBg, ViewModel.BgUnit));
            }

            int start = ssb.Length();
            ssb.Append(insulinString);
            int end = ssb.Length();
            ssb.SetSpan(new BackgroundColorSpan(AppColors.BackgroundColor.ToNative()), start, end, 0);

            ssb.Append(arrayIS[1]);

            start = ssb.Length();
            ssb.Append(bgEditText);
            end = ssb.Length();
            ssb.SetSpan(new BackgroundColorSpan(AppColors.BackgroundColor.ToNative()), start, end, 0);

            ssb.Append(arrayIS[2]);
            ssb.Append(ViewModel.BgUnitDisplay);
            ssb.Append(arrayIS[3]);

            _insulinSensitivityText.TextFormatted = ssb;
        }

        /// <summary>
        /// Uses only pieces 0 and 1 of the description, so it needs one placeholder. The dose
        /// appears in the default number format of the current culture.
        /// </summary>
        public void UpdateMaxDoseText()
        {
            var ssb = new SpannableStringBuilder();

            var arrayMaxDose = SplitParameteredResourceString(AppResources.MaxSingleDoseDesc);

            // A null dose formats as empty, which leaves two highlighted spaces.
            string insulinString = string.Format(" {0} ", ViewModel.MaxInsulinDose);

            ssb.Append(arrayMaxDose[0]);

            int start = ssb.Length();
            ssb.Append(insulinString);
            int end = ssb.Length();
            ssb.SetSpan(new BackgroundColorSpan(AppColors.BackgroundColor.ToNative()), start, end, 0);

            ssb.Append(arrayMaxDose[1]);

            _maxDoseText.TextFormatted = ssb;
        }

        #endregion
    }
}
