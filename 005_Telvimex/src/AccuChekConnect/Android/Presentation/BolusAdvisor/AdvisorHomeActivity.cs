/*
 * Drives the bolus advisor's main settings screen: a switch turns advice on or off, and six rows
 * open the advisor's settings pages through view-model commands. UpdateControls copies the view
 * model's enabled state onto the switch and the rows and picks the row labels. It runs on create,
 * on every resume and whenever the view model raises AdvisorStatusChanged. The _updatingControls
 * flag links UpdateControls to the switch's handler, so a switch change made from code is not
 * treated as a user toggle. The switch's visibility follows CanToggleBolusAdvice through a one-way
 * binding.
 */
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Splat;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    [Activity(WindowSoftInputMode = SoftInput.StateAlwaysHidden, Exported = false)]
    public class AdvisorHomeActivity : ActivityBase
    {
        #region Fields

        [InjectView(Resource.Id.advisorSwitch)]
        Switch _adviceToggle;

        [InjectView(Resource.Id.timeBlocksItem)]
        LinearLayout _timeBlocksItem;

        [InjectView(Resource.Id.mealRiseItem)]
        LinearLayout _mealRiseItem;

        [InjectView(Resource.Id.insulinItem)]
        LinearLayout _insulinDetailsItem;

        [InjectView(Resource.Id.exercisesItem)]
        LinearLayout _exercisesItem;

        [InjectView(Resource.Id.healthEventsItem)]
        LinearLayout _healthEventsItem;

        [InjectView(Resource.Id.changeBATypeItem)]
        LinearLayout _changeBATypeItem;

        [InjectView(Resource.Id.lastChangedContainer)]
        LinearLayout _lastChangedContainer;

        [InjectView(Resource.Id.lastChangedText)]
        TextView _lastChangedText;

        [InjectView(Resource.Id.titleText)]
        TextView _titleText;

        /// <summary>
        /// True only while UpdateControls is writing to the controls; the switch's CheckedChange
        /// handler reads it.
        /// </summary>
        bool _updatingControls;

        AdvisorHomeViewModel _viewModel;

        #endregion

        #region Properties

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return AppResources.Advisor; }
        }

        /// <summary>
        /// Created on first access and cached, so the bindings, handlers and lifecycle methods all
        /// work on the same view model.
        /// </summary>
        public AdvisorHomeViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<AdvisorHomeViewModel>()); }
        }

        #endregion

        #region Methods

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout must be set before the injected view fields are used below.
            SetContentView(Resource.Layout.adviser_main_screen);

            _titleText.Text = AppResources.EssentialAdvisor;
            // Subscriptions are made once here rather than in OnResume, so the handlers are not
            // added again each time the screen resumes.
            SetUpEventSubscriptions();

            // Gone hides the switch without leaving space for it when advice cannot be toggled;
            // the rows are still enabled or disabled from AdvisorEnabled.
            Bindings.OneWayBind(ViewModel, vm => vm.CanToggleBolusAdvice, (canToggleBolusAdvice) =>
            {
                _adviceToggle.Visibility = canToggleBolusAdvice ? ViewStates.Visible : ViewStates.Gone;
            });

            UpdateControls();
        }

        /// <summary>
        /// Re-reads the last-changed date and the enabled state every time the activity comes to
        /// the foreground, then calls ResetIsChangingBolusType on the view model.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            UpdateLastChangedText();
            UpdateControls();
            ViewModel.ResetIsChangingBolusType();
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuModel;
        }

        void UpdateControls()
        {
            // Setting Checked from code raises CheckedChange. Setting the flag first makes that
            // handler return instead of running ToggleAdvisorEnabledCommand in reply to this
            // update. The flag must be cleared afterwards, or real user taps would be ignored.
            _updatingControls = true;
            _adviceToggle.Checked = ViewModel.AdvisorEnabled;
            ToggleItems();
            SetUpItemText();
            _updatingControls = false;
        }

        /// <summary>
        /// A null date hides the whole container and returns early. Otherwise the date is formatted
        /// by UIDateTimeFormatter and inserted into the localized last-changed message.
        /// </summary>
        void UpdateLastChangedText()
        {
            if (ViewModel.AdvisorSettingsLastChanged == null)
            {
                _lastChangedContainer.Visibility = ViewStates.Gone;
                return;
            }

            _lastChangedContainer.Visibility = ViewStates.Visible;
            _lastChangedText.Text = string.Format(AppResources.AdvisorSettingsLastChanged,
                                        UIDateTimeFormatter.DateTimeWrapperToUnifiedString(
                                            ViewModel.AdvisorSettingsLastChanged));
        }

        /// <summary>
        /// With FmdbaEnabled, the time-blocks and meal-rise rows get their FMDBA labels; the other
        /// four rows always use fixed labels. Each row must contain a TextView with the id
        /// itemName.
        /// </summary>
        void SetUpItemText()
        {
            _timeBlocksItem.FindViewById<TextView>(Resource.Id.itemName).Text = ViewModel.FmdbaEnabled
                                                                                    ? AppResources.SettingsFMDBATimeBlocks
                                                                                    : AppResources.TimeBlocks;
            _mealRiseItem.FindViewById<TextView>(Resource.Id.itemName).Text = ViewModel.FmdbaEnabled
                                                                                  ? AppResources.SettingsMealDosageAndRise
                                                                                  : AppResources.SettingsMealRise;
            _insulinDetailsItem.FindViewById<TextView>(Resource.Id.itemName).Text = AppResources.SettingsInsulinDetails;
            _exercisesItem.FindViewById<TextView>(Resource.Id.itemName).Text = AppResources.SettingsExercises;
            _healthEventsItem.FindViewById<TextView>(Resource.Id.itemName).Text = AppResources.SettingsHealthEvents;
            _changeBATypeItem.FindViewById<TextView>(Resource.Id.itemName).Text = AppResources.SettingsChangeAdvisorTypeText;
        }

        void SetUpEventSubscriptions()
        {
            ViewModel.AdvisorStatusChanged += (_, __) => UpdateControls();
            _timeBlocksItem.Click += (_, __) => ViewModel.ShowTimeBlocksCommand.Execute(null);
            _mealRiseItem.Click += (_, __) => ViewModel.ShowMealRiseCommand.Execute(null);
            _insulinDetailsItem.Click += (_, __) => ViewModel.ShowInsulinDetailsCommand.Execute(null);
            _exercisesItem.Click += (_, __) => ViewModel.ShowExercisesCommand.Execute(null);
            _healthEventsItem.Click += (_, __) => ViewModel.ShowHealthEventsCommand.Execute(null);
            _changeBATypeItem.Click += (_, __) => ViewModel.ShowChangeAdvisorTypeCommand.Execute(null);
            _adviceToggle.CheckedChange += (_, __) =>
                {
                    // Skips changes made by UpdateControls, so only user changes reach the toggle
                    // command.
                    if (_updatingControls) return;
                    ViewModel.ToggleAdvisorEnabledCommand.Execute(null);
                };
        }

        void ToggleItems()
        {
            ToggleItem(_timeBlocksItem);
            ToggleItem(_mealRiseItem);
            ToggleItem(_insulinDetailsItem);
            ToggleItem(_exercisesItem);
            ToggleItem(_healthEventsItem);
            ToggleItem(_changeBATypeItem);
        }

        /// <summary>
        /// When advice is off the row stops responding to clicks and its label uses the disabled
        /// colour; when advice is on the row is enabled and uses the main text colour.
        /// </summary>
        void ToggleItem(LinearLayout item)
        {
            item.Enabled = ViewModel.AdvisorEnabled;
            item.FindViewById<TextView>(Resource.Id.itemName).SetTextColor(ViewModel.AdvisorEnabled
                                                                        ? AppColors.MainTextColor.ToNative()
                                                                        : AppColors.DisabledTextColor.ToNative());
        }
        #endregion
    }
}
