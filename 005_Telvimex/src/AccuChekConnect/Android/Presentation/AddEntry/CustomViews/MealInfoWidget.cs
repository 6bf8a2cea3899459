/*
 * Shows the meal part of the add-entry form: a choice of metric (size, carbs or calories), a size
 * spinner, carb and calorie text fields, and a meal photo button. The view is inflated in the
 * constructors, but the injected fields are only filled by Initialize, so Initialize must run
 * before any other use. Data moves both ways. Bindings on the view model's Meal and LogBookEntry
 * refresh the controls. Spinner selections and text edits write a new Meal back to the view model.
 * Every refresh from LogBookEntry rebuilds the spinners and then reapplies visibility, selection
 * and enabled state from the current meal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Android.Navigation;
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using static Telvimex.AccuChekConnect.Core.DomainModel.Picture;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using File = Java.IO.File;
using MealInfo = Telvimex.AccuChekConnect.Core.DomainModel.MealInfo;
using MealSize = Telvimex.AccuChekConnect.Core.DomainModel.MealSize;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    public class MealInfoWidget : BindableLinearLayout
    {
        [InjectView(Resource.Id.widget_meal_size)]
        IconTextSpinner _sizeSpinner;

        [InjectView(Resource.Id.widget_meal_carbs_text_field)]
        DecimalEditText _carbsTextField;

        [InjectView(Resource.Id.widget_meal_calorie_text_field)]
        EditText _calorieTextField;

        [InjectView(Resource.Id.widget_meal_unit_text)]
        TextView _unitText;

        [InjectView(Resource.Id.widget_meal_photo_button)]
        Button _mealPhotoButton;

        [InjectView(Resource.Id.widget_meal_metric)]
        TextSpinner _mealMetricSpinner;

        public MealViewModel ViewModel { get; set; }

        /// <summary>
        /// Gives the drawable for each meal size in the size spinner. Every value in MealSizeValues
        /// needs an entry, or the lookup in SetupSpinners throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<MealSize, int?> _mealSizeImages = new Dictionary<MealSize, int?>
        {
            {MealSize.NotSpecified, Resource.Drawable.img_meal_medium},
            {MealSize.Small, Resource.Drawable.img_meal_medium},
            {MealSize.Medium, Resource.Drawable.img_meal_large},
            {MealSize.Large, Resource.Drawable.img_meal_huge},
            {MealSize.None, Resource.Drawable.img_meal_huge},
        };

        private Activity _activity;
        private IAddEntryNavigator _navigator;

        /// <summary>
        /// This constructor, used when the runtime wraps an existing Java object, does not inflate
        /// the layout.
        /// </summary>
        protected MealInfoWidget(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MealInfoWidget(Context context) : base(context)
        {
            SetUpView(context);
        }

        public MealInfoWidget(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetUpView(context);
        }

        public void Initialize(Activity activity, AddEntryViewModel viewModel, IAddEntryNavigator navigator, Action<global::Android.Net.Uri, UriRefreshType> onCameraStarting)
        {
            // Fills the InjectView fields from the layout inflated in the constructor. None of the
            // fields below can be used before this call.
            this.InjectViews();
            ViewModel = viewModel.MealViewModel;
            _activity = activity;
            _navigator = navigator;

            _mealPhotoButton.Text = AppResources.AddMealPhoto;
            // Keyboard filters follow the user's configured carb unit, while displayed and parsed
            // values use the log book entry's unit.
            _carbsTextField.ConfigureKeyboardFiltersForCarb(viewModel.UserSettings.CarbUnit);
            Bindings.OneWayBind(ViewModel, vm => vm.Meal, (Meal meal) =>
            {
                // Keeps the unit label in step with whichever metric the current meal uses.
                _unitText.Text = ViewModel.MealInfoUnits;
            });

            SetupListeners(onCameraStarting);

            // Whenever the log book entry changes, the spinners are rebuilt and the fields are
            // refreshed.
            var mealBinding = Bindings.OneWayBind(ViewModel, _ => _.LogBookEntry, UpdateLogBookEntry);
 
        }

        void UpdateLogBookEntry()
        {
            SetupSpinners();
            UpdateMealInfoValue();
        }

        void SetUpView(Context context)
        {
            View view = View.Inflate(context, Resource.Layout.widget_meal, null);
            view.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

            AddView(view);
        }

        void SetupListeners(Action<global::Android.Net.Uri, UriRefreshType> onCameraStarting)
        {
            _mealPhotoButton.Click += delegate
            {
                // The URI is created first and handed to onCameraStarting before the camera
                // launches, so the caller knows where the photo will be.
                var uri = _navigator.GetUriForPicture();
                onCameraStarting(uri, UriRefreshType.Absolute);
                _navigator.StartCamera(uri);
            };
         
            _carbsTextField.AfterTextChanged += (sender, args) =>
            {
                // Every edit is committed at once. Assigning Text in UpdateMealInfoValue also
                // raises this event, so displayed values are written back through the same path.
                CommitCarbsText();
            };

            _calorieTextField.AfterTextChanged += (sender, args) =>
            {
                CommitCalorieText();
            };

            SetupSpinners();
        }

        void SetupSpinners()
        {
            // The metric spinner's callback replaces the meal only when the metric really changes.
            // Re-selecting the current metric therefore keeps the entered amount or size.
            _mealMetricSpinner.Initialize(_activity, ViewModel.MealInfoValues,
                selectedMealMetric =>
                {
                    if (ViewModel.Meal.Info != selectedMealMetric)
                    {
                        ViewModel.Meal = Meal.Create(selectedMealMetric);
                        UpdateMealInfoValue();
                    }
                }
            );

            if (ViewModel.Meal.IsFixedMeal)
            {
                // A fixed meal gets a single-item spinner with an empty callback, so its type can
                // be shown but not changed.
                _sizeSpinner.Initialize(_activity, new List<ImagePickerItem<FixedMeal>>(){ new ImagePickerItem<FixedMeal>(ViewModel.Meal.FixedMealType, ViewModel.Meal.FixedMealType.DisplayString(), null) }, selectedItemPosition => { });
            }
            else
            {
                _sizeSpinner.Initialize(_activity, ViewModel.MealSizeValues.Select(m => new ImagePickerItem<MealSize>(m.Value, m.Display, _mealSizeImages[m.Value])).ToList(),
                    selectedItemPosition =>
                    {
                        // The position indexes MealSizeValues, the same list the items were built
                        // from, so position and value stay aligned.
                        ViewModel.Meal = Meal.WithSize(ViewModel.MealSizeValues[selectedItemPosition].Value);
                    }
                );
            }
        }

        void UpdateMealInfoValue()
        {
            var selectedMealMetric = ViewModel.Meal.Info;
            // The size spinner appears for NotSet and FixedMeal, the carb field only for Carbs,
            // and the calorie field only for Calories. The unit label is shown exactly when the
            // size spinner is hidden.
            _sizeSpinner.Visibility = selectedMealMetric == MealInfo.NotSet || selectedMealMetric == MealInfo.FixedMeal ? ViewStates.Visible : ViewStates.Gone;
            _carbsTextField.Visibility = selectedMealMetric == MealInfo.Carbs ? ViewStates.Visible : ViewStates.Gone;
            _calorieTextField.Visibility = selectedMealMetric == MealInfo.Calories ? ViewStates.Visible : ViewStates.Gone;
            _unitText.Visibility = _sizeSpinner.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            // Moves the metric spinner to the entry whose value matches the meal's current metric.
            _mealMetricSpinner.SetSelection(ViewModel.MealInfoValues.FindIndex(item => item.Value == selectedMealMetric));
            if (selectedMealMetric == MealInfo.NotSet)
            {
                _sizeSpinner.SetSelection(ViewModel.MealSizeValues.FindIndex(m => m.Value == ViewModel.Meal.Size));
            }

            else if (selectedMealMetric == MealInfo.Carbs)
            {
                _carbsTextField.Text = CarbConverter.ConvertToDisplay(ViewModel.Meal.CarbAmount, ViewModel.LogBookEntry.GetCarbUnit());
            }

            else if (selectedMealMetric == MealInfo.Calories)
            {
                _calorieTextField.Text = CalorieConverter.ConvertToDisplay(ViewModel.Meal.CalorieAmount, ViewModel.LogBookEntry.GetCalorieUnit());
            }

            // Editing is turned on or off together for all four inputs, following CanEdit.
            _sizeSpinner.Enabled = ViewModel.CanEdit;
            _carbsTextField.Enabled = ViewModel.CanEdit;
            _calorieTextField.Enabled = ViewModel.CanEdit;
            _mealMetricSpinner.Enabled = ViewModel.CanEdit;
        }

        void CommitCarbsText()
        {
            // The text is converted using the entry's carb unit, and the result replaces the
            // meal's carb amount.
            ViewModel.Meal = Meal.WithCarbAmount(Core.Presentation.Converters.StringToCarbConverter.Convert(_carbsTextField.Text, ViewModel.LogBookEntry.GetCarbUnit()));
        }

        void CommitCalorieText()
        {
            // Blank or whitespace text clears the calorie amount to null. Any other text goes
            // through Decimal.Parse with the current culture, which throws FormatException if the
            // text is not a number.
            if (!string.IsNullOrWhiteSpace(_calorieTextField.Text))
            {
                ViewModel.Meal = Meal.WithCalorieAmount(new Core.DomainModel.Calorie(Decimal.Parse(_calorieTextField.Text)));
            }
            else
            {
                ViewModel.Meal = Meal.WithCalorieAmount(null);
            }
        }
    }
}
