/*
 * Shows the breakfast, lunch, dinner and bedtime times and opens a time picker when a row is
 * tapped. The picked time is written to the view model on a trial basis and checked with IsValid;
 * if the check fails, a toast appears and the old time is put back. The dialog builder resolved in
 * OnCreate supplies that toast. The subtitles are rebuilt on every PropertyChanged.
 */
using System;
using System.ComponentModel;
using Android.App;
using Autofac;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.Settings;
using Menu = Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    [Activity]
    public class MealTimesActivity : ActivityBase
    {
        /// <summary>
        /// Resolved in OnCreate and used only inside the picker's confirm callback, which can run
        /// only after a row click.
        /// </summary>
        IDialogBuilder _dialogBuilder;

        [InjectView(Resource.Id.mealTimesSettings_breakfast)]
        readonly LinearLayout _breakfastItem;

        [InjectView(Resource.Id.mealTimesSettings_lunch)]
        readonly LinearLayout _lunchItem;

        [InjectView(Resource.Id.mealTimesSettings_dinner)]
        readonly LinearLayout _dinnerItem;

        [InjectView(Resource.Id.mealTimesSettings_bedtime)]
        readonly LinearLayout _bedtimeItem;

        [InjectView(Resource.Id.mealTimesSettings_breakfast_subtitle)]
        readonly TextView _breakfastSubtitle;

        [InjectView(Resource.Id.mealTimesSettings_lunch_subtitle)]
        readonly TextView _lunchSubtitle;

        [InjectView(Resource.Id.mealTimesSettings_dinner_subtitle)]
        readonly TextView _dinnerSubtitle;

        [InjectView(Resource.Id.mealTimesSettings_bedtime_subtitle)]
        readonly TextView _bedtimeSubtitle;

        [InjectView(Resource.Id.mealTimesSettings_breakfast_title)]
        readonly TextView _breakfastTitle;

        [InjectView(Resource.Id.mealTimesSettings_lunch_title)]
        readonly TextView _lunchTitle;

        [InjectView(Resource.Id.mealTimesSettings_dinner_title)]
        readonly TextView _dinnerTitle;

        [InjectView(Resource.Id.mealTimesSettings_bedtime_title)]
        readonly TextView _bedtimeTitle;

        [InjectView(Resource.Id.mealTimesSettings_description)]
        readonly TextView _noteDescription;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.SettingsMealTimes;

        MealTimesViewModel _viewModel;
        /// <summary>
        /// Creates the view model on first access and caches it, so the getters, setters and
        /// IsValid all act on one instance.
        /// </summary>
        public MealTimesViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<MealTimesViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override Menu.MenuViewModel GetMenuItems() => MenuHelper.DefaultMenuWithoutSettings();

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_meal_times);
            _dialogBuilder = ContainerScope.Resolve<IDialogBuilder>();
            SetUpSubtitles();
            SetUpPickerDialogs();
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        /// <summary>
        /// Also reassigns the fixed titles and note text on each refresh, along with the four
        /// times.
        /// </summary>
        void SetUpSubtitles()
        {
            _breakfastTitle.Text = AppResources.SettingsMealTimesBreakfast;
            _lunchTitle.Text = AppResources.SettingsMealTimesLunch;
            _dinnerTitle.Text = AppResources.SettingsMealTimesDinner;
            _bedtimeTitle.Text = AppResources.SettingsMealTimesBedtime;

            _breakfastSubtitle.Text = ViewModel.BreakfastTime.TimeToTimeString();
            _lunchSubtitle.Text = ViewModel.LunchTime.TimeToTimeString();
            _dinnerSubtitle.Text = ViewModel.DinnerTime.TimeToTimeString();
            _bedtimeSubtitle.Text = ViewModel.Bedtime.TimeToTimeString();
            _noteDescription.Text = AppResources.SettingsMealTimesNoteDescription;
        }

        void SetUpPickerDialogs()
        {
            // Each row passes a getter and a setter for its own meal time, so one SetupPicker
            // serves all four rows.
            SetupPicker(_breakfastItem, () => ViewModel.BreakfastTime, selectedTime => ViewModel.BreakfastTime = selectedTime);
            SetupPicker(_lunchItem, () => ViewModel.LunchTime, selectedTime => ViewModel.LunchTime = selectedTime);
            SetupPicker(_dinnerItem, () => ViewModel.DinnerTime, selectedTime => ViewModel.DinnerTime = selectedTime);
            SetupPicker(_bedtimeItem, () => ViewModel.Bedtime, selectedTime => ViewModel.Bedtime = selectedTime);
            
        }

        /// <summary>
        /// startingTime is a delegate, so the current time is read when the row is clicked, not
        /// when the handler is attached.
        /// </summary>
        void SetupPicker(View view, Func<Time> startingTime, Action<Time> onTimeSelected)
        {
            view.Click += (_, __) =>
                              {
                                  // Kept so the view model can be restored if validation fails.
                                  var originalTime = startingTime();
                                  var timeToValidate = originalTime;
                                  // The first callback records the chosen time. The second applies
                                  // it, validates it, and returns whether validation passed.
                                  new AndroidTimePickerDialog(this, originalTime, selectedTime =>
                                                                                      {
                                                                                          // Only records the choice; the view model is not
                                                                                          // changed until the second callback runs.
                                                                                          timeToValidate = selectedTime;
                                                                                      }, () =>
                                                                                      {
                                                                                          // IsValid checks the view model's state, so the
                                                                                          // candidate time must be written first. For example,
                                                                                          // with lunch at 12:00 and dinner at 18:00, picking
                                                                                          // 19:00 for lunch writes 19:00. If IsValid then
                                                                                          // returns false, lunch is set back to 12:00.
                                                                                          onTimeSelected(timeToValidate);
                                                                                          var isValid = ViewModel.IsValid();
                                                                                          if (!isValid)
                                                                                          {
                                                                                              _dialogBuilder.ShowToast(ErrorResources.ErrorMealTimesNotInOrder);
                                                                                              // Restores through the same setter, so
                                                                                              // PropertyChanged may fire twice and the subtitles
                                                                                              // end at the original time.
                                                                                              onTimeSelected(originalTime);
                                                                                          }
                                                                                          return isValid;
                                                                                      }).Show();
                              };
        }

        void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Rebuilds every title and subtitle for any property change.
            SetUpSubtitles();
        }
    }
}
