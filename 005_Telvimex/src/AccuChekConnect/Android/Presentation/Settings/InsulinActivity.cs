/*
 * Shows the three insulin slots. Each row's subtitle names the insulin chosen for that slot, and a
 * tap opens a choice dialog listing the options the view model offers for that slot. When slot
 * editing is not enabled, slots 1 and 3 are disabled and greyed, and two advisor messages appear;
 * slot 2 stays tappable. OnCreate sets the labels, subtitles, enable state and dialog wiring in
 * that order, then listens for property changes to refresh the subtitles.
 */
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Application;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Settings;
using Splat;
using Menu = Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    [Activity]
    public class InsulinActivity : ActivityBase
    {
        [InjectView(Resource.Id.insulinSettings_slot1)]
        readonly LinearLayout _slot1Item;

        [InjectView(Resource.Id.insulinSettings_slot2)]
        readonly LinearLayout _slot2Item;

        [InjectView(Resource.Id.insulinSettings_slot3)]
        readonly LinearLayout _slot3Item;

        [InjectView(Resource.Id.insulinSettings_slot1_subtitle)]
        readonly TextView _slot1Subtitle;

        [InjectView(Resource.Id.insulinSettings_slot2_subtitle)]
        readonly TextView _slot2Subtitle;

        [InjectView(Resource.Id.insulinSettings_slot3_subtitle)]
        readonly TextView _slot3Subtitle;

        [InjectView(Resource.Id.insulinSettings_slot1_label)]
        readonly TextView _slot1Label;

        [InjectView(Resource.Id.insulinSettings_slot2_label)]
        readonly TextView _slot2Label;

        [InjectView(Resource.Id.insulinSettings_slot3_label)]
        readonly TextView _slot3Label;

        [InjectView(Resource.Id.insulinSettings_slot1_advisorMessage)]
        readonly TextView _slot1AdvisorMessage;

        [InjectView(Resource.Id.insulinSettings_slot2_advisorMessage)]
        readonly TextView _slot2AdvisorMessage;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.SettingsInsulin;

        private InsulinSettingsViewModel _viewModel;

        /// <summary>
        /// Creates the view model on first access and caches it, so every slot dialog and subtitle
        /// refresh works on the same instance.
        /// </summary>
        public InsulinSettingsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<InsulinSettingsViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_insulin_settings);
            SetupResources();
            SetUpSubtitles();
            SetUpBolusAdviceCondition();
            SetUpDialogItems();
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        void SetUpBolusAdviceCondition()
        {
            // Checked only once in OnCreate. A later change to InsulinSlotEditingEnabled does not
            // re-enable or disable rows on this screen.
            if (!ViewModel.InsulinSlotEditingEnabled)
            {
                // A disabled view does not deliver clicks, so the choice dialog wired for slot 1
                // in SetUpDialogItems will not open. The same holds for slot 3.
                _slot1Item.Enabled = false;
                _slot1Label.SetTextColor(AppColors.DisabledTextColor.ToNative());
                _slot1Subtitle.SetTextColor(AppColors.DisabledTextColor.ToNative());

                _slot3Item.Enabled = false;
                _slot3Label.SetTextColor(AppColors.DisabledTextColor.ToNative());
                _slot3Subtitle.SetTextColor(AppColors.DisabledTextColor.ToNative());

                // Both advisor views stay hidden unless editing is disabled. Their text is set
                // earlier in SetupResources.
                _slot1AdvisorMessage.Visibility = ViewStates.Visible;
                _slot1AdvisorMessage.SetTextColor(AppColors.DisabledTextColor.ToNative());
				
                _slot2AdvisorMessage.Visibility = ViewStates.Visible;
                _slot2AdvisorMessage.SetTextColor(AppColors.DisabledTextColor.ToNative());
            }
        }

        protected override Menu.MenuViewModel GetMenuItems() => MenuHelper.DefaultMenuWithoutSettings();

        void SetupResources()
        {
            _slot1Label.Text = AppResources.SettingsInsulin1Label;
            _slot2Label.Text = AppResources.SettingsInsulin2Label;
            _slot3Label.Text = AppResources.SettingsInsulin3Label;

            _slot1AdvisorMessage.Text = AppResources.InsulinOneDisabledMessage;
            // The second advisor view carries the message resource for insulin three.
            _slot2AdvisorMessage.Text = AppResources.InsulinThreeDisabledMessage;
        }

        void SetUpSubtitles() {
            // Each subtitle shows the Name of the insulin currently held by the slot. These lines
            // rerun on every view model property change.
            _slot1Subtitle.Text = ViewModel.InsulinSlot1.Name;
            _slot2Subtitle.Text = ViewModel.InsulinSlot2.Name;
            _slot3Subtitle.Text = ViewModel.InsulinSlot3.Name;
        }

        void SetUpDialogItems()
        {
            // Selected is set only here, by matching each option's Id to the slot's insulin at
            // creation. The same list object is passed to every dialog that later clicks open.
            var slot1InsulinTypeViewModels = ViewModel.InsulinSetForCountry.Slot1.Select(i =>
                new GenericSelectableViewModel<InsulinType>(i, i.Name)
                {
                    Selected = i.Id == ViewModel.InsulinSlot1.Id
                }).ToList();
            // Choosing an option assigns its InsulinType to the slot. A PropertyChanged raised by
            // the view model then reruns SetUpSubtitles.
            _slot1Item.Click += (_, __) => DialogBuilder.CreateChoiceDialog(this, AppResources.SettingsInsulin1Label, false, slot1InsulinTypeViewModels, selectedType =>
                                                                            {
                                                                                ViewModel.InsulinSlot1 = selectedType.Item;
                                                                            })
                .Show();

            // Slot 2 follows the same pattern, using the view model's Slot2 option list.
            var slot2InsulinTypeViewModels = ViewModel.InsulinSetForCountry.Slot2.Select(i =>
                new GenericSelectableViewModel<InsulinType>(i, i.Name)
                {
                    Selected = i.Id == ViewModel.InsulinSlot2.Id
                }).ToList();
            _slot2Item.Click += (_, __) => DialogBuilder.CreateChoiceDialog(this, AppResources.SettingsInsulin2Label, false, slot2InsulinTypeViewModels, selectedType =>
                                                                            {
                                                                                ViewModel.InsulinSlot2 = selectedType.Item;
                                                                            })
                .Show();

            // Slot 3 follows the same pattern, using the Slot3 option list.
            var slot3InsulinTypeViewModels = ViewModel.InsulinSetForCountry.Slot3.Select(i =>
                new GenericSelectableViewModel<InsulinType>(i, i.Name)
                {
                    Selected = i.Id == ViewModel.InsulinSlot3.Id
                }).ToList();
            _slot3Item.Click += (_, __) => DialogBuilder.CreateChoiceDialog(this, AppResources.SettingsInsulin3Label, false, slot3InsulinTypeViewModels, selectedType =>
                                                                            {
                                                                                ViewModel.InsulinSlot3 = selectedType.Item;
                                                                            })
                .Show();
        }

        void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Refreshes all three subtitles on any property change, not only slot changes.
            SetUpSubtitles();
        }
    }
}
