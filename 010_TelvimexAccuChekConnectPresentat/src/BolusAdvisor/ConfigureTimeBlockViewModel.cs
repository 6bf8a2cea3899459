/*
 * Edits one bolus advisor time block: start time, target BG range, carb ratio and insulin
 * sensitivity. The constructor fills the fields from the global bolus settings as defaults for a
 * new block with id 0. SetData, reached through navigation or through restored JSON state,
 * overwrites them with a stored block, keeps that block in _data and switches to edit mode. Saving
 * validates the six values, builds a TimeBlock with the kept id, stores it, tracks analytics,
 * publishes a settings-changed message and navigates back; invalid input only shows a toast.
 * Delete removes the block given to SetData.
 */
#region UsingDirectives

using System.Linq;
using System.Windows.Input;
using Autofac;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.PclSupport;
using Splat;
using TinyMessenger;

#endregion

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class ConfigureTimeBlockViewModel : ScreenViewModel, IAcceptData<TimeBlock>, ISerializeState
    {
        private readonly IBolusNavigatorAndroid _navigator;
        private readonly ITimeBlockRepository _timeBlocksRepository;
        private readonly IBolusSettingsRepository _settingsRepository;
        private readonly ITinyMessengerHub _messageBus;
        private readonly IEventTracker _eventTracker;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly ITimeBlockValidator _validator;
        /// <summary>
        /// Holds the block given to SetData; for a new block it stays null, so the serialized state
        /// then carries no block.
        /// </summary>
        private TimeBlock _data;

        /// <summary>
        /// Zero marks a new block; SetData copies the stored id, FromViewModel writes it into the
        /// saved block, and IsTimeAlreadyTaken uses it to skip the block itself.
        /// </summary>
        private int _id;
        private Time _time;
        private Bg _targetRangeLower;
        private Bg _targetRangeUpper;
        private decimal? _carbRatioInsulin;
        private Carb _carbRatioCarb;
        private decimal? _sensitivityInsulin;
        private Bg _sensitivityBg;
        private bool _canDelete;

        public IDisplayUnits UnitSettings { get; private set; }
        public MenuViewModel MenuViewModel { get; private set; }
        public bool Is24Hour { get; private set; }
        public bool HasShownAddEditDialog { get; set; }
        public bool IsEditing { get; set; }

        /// <summary>
        /// The time picker opens by itself only for a new block whose add/edit dialog has not been
        /// shown yet.
        /// </summary>
        public bool ShouldShowTimePicker
        {
            get { return !HasShownAddEditDialog && !IsEditing; }
        }
        public Time Time
        {
            get { return _time; }
            set { RaiseAndSetIfChanged(ref _time, value); }
        }
        public Bg TargetRangeLower
        {
            get { return _targetRangeLower; }
            set { RaiseAndSetIfChanged(ref _targetRangeLower, value); }
        }
        public Bg TargetRangeUpper
        {
            get { return _targetRangeUpper; }
            set { RaiseAndSetIfChanged(ref _targetRangeUpper, value); }
        }
        public decimal? CarbRatioInsulin
        {
            get { return _carbRatioInsulin; }
            set { RaiseAndSetIfChanged(ref _carbRatioInsulin, value); }
        }
        public Carb CarbRatioCarb
        {
            get { return _carbRatioCarb; }
            set { RaiseAndSetIfChanged(ref _carbRatioCarb, value); }
        }
        public decimal? SensitivityInsulin
        {
            get { return _sensitivityInsulin; }
            set { RaiseAndSetIfChanged(ref _sensitivityInsulin, value); }
        }
        public Bg SensitivityBg
        {
            get { return _sensitivityBg; }
            set { RaiseAndSetIfChanged(ref _sensitivityBg, value); }
        }
        public ICommand SaveCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }

        public bool CanDelete
        {
            get { return _canDelete; }
            set { RaiseAndSetIfChanged(ref _canDelete, value); }
        }

        /// <summary>
        /// Set once in the constructor; the carb ratio fields are hidden while the fixed meal
        /// advisor is in use.
        /// </summary>
        public bool ShowCarbRatio { get; }

        public ConfigureTimeBlockViewModel(
            ITimeBlockRepository repository,
            IBolusNavigatorAndroid navigator,
            IBolusSettingsRepository settingsRepository,
            IMenuViewModelFactory menuViewModelFactory,
            ITinyMessengerHub messageBus,
            IEventTracker eventTracker,
            IDialogBuilder dialogBuilder,
            ITimeBlockValidator validator,
            IUserSettings userSettings)
        {
            _timeBlocksRepository = repository;
            _navigator = navigator;
            _settingsRepository = settingsRepository;
            _messageBus = messageBus;
            _eventTracker = eventTracker;
            _dialogBuilder = dialogBuilder;
            _validator = validator;
            // The clock format is read once at construction and not refreshed while the screen is
            // open.
            Is24Hour = SystemTime.Is24HourFormat();
            UnitSettings = userSettings;

            // Runs after _settingsRepository is assigned, since the defaults are read from it.
            BuildDefaultTimeBlock();
            SaveCommand = new DelegateCommand(SaveTimeBlock);
            CancelCommand = new DelegateCommand(Cancel);
            DeleteCommand = new DelegateCommand(Delete);
            HasShownAddEditDialog = false;
            CanDelete = false;
            IsEditing = false;
            ShowCarbRatio = !userSettings.UseFixedMealAdvisor;
            MenuViewModel =
                menuViewModelFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);
        }

        void IAcceptData<TimeBlock>.SetData(TimeBlock toEdit)
        {
            _data = toEdit;
            _id = toEdit.Id;
            TargetRangeLower = toEdit.TargetRange.Lower;
            TargetRangeUpper = toEdit.TargetRange.Upper;
            CarbRatioInsulin = toEdit.CarbRatioInsulin;
            CarbRatioCarb = toEdit.CarbRatioCarb;
            SensitivityInsulin = toEdit.InsulinSensitivityInsulin;
            SensitivityBg = toEdit.InsulinSensitivityBg;
            Time = toEdit.DesiredTime;
            // The block with id 1 can never be deleted; TimeBlocksViewModelAndroid.ReloadBlocks
            // requires exactly one such block as its ordering anchor.
            CanDelete = (toEdit.Id != 1);
            IsEditing = true;
        }

        string ISerializeState.GetSerializedState()
        {
            return JsonConvert.SerializeObject(_data);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            // State is restored through the same SetData path, so edit mode and CanDelete are set
            // again just as on first navigation.
            var timeBlockData = JsonConvert.DeserializeObject<TimeBlock>(serializedState);
            timeBlockData.Maybe(
                data =>
                {
                    ((IAcceptData<TimeBlock>)this).SetData(data);
                });
        }

        public bool IsTimeAlreadyTaken(Time newTime)
        {
            var existingTimes = _timeBlocksRepository.GetTimeBlocks();
            // The edited block is skipped by id: editing block 3 at 06:00 and choosing 06:00 again
            // returns false, while choosing a time held by block 5 returns true.
            return existingTimes.Where(b => b.Id != _id).Any(b => b.DesiredTime.Equals(newTime));
        }

        private void Cancel()
        {
            TrackBackButtonClicked();
            _navigator.GoBack();
        }

        private void TrackBackButtonClicked()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "wizardBackButtonClick");
        }

        /// <summary>
        /// Deletes the stored block handed in through SetData, so fields changed or cleared on
        /// screen do not matter.
        /// </summary>
        private void Delete()
        {
            var entriesToDelete = _data;
            _timeBlocksRepository.DeleteTimeBlock(entriesToDelete);
            _navigator.GoBack();
        }

        private void SaveTimeBlock()
        {
            // FromViewModel reads CarbRatioInsulin.Value and SensitivityInsulin.Value, so saving
            // happens only after this check passes.
            var validationResult = _validator.IsValid(TargetRangeLower, TargetRangeUpper, CarbRatioInsulin, CarbRatioCarb,
                SensitivityInsulin, SensitivityBg);
            if (validationResult.IsValid)
            {
                PerformSave();
                return;
            }

            // On failure the fields stay as entered and the screen stays open; the toast shows the
            // validator's message.
            _dialogBuilder.ShowToast(validationResult.Message);
        }

        private TimeBlock FromViewModel()
        {
            // The block carries _id, so the repository receives the stored block's id when editing
            // and 0 for a new block.
            return new TimeBlock(Time, TargetRangeLower, TargetRangeUpper, CarbRatioInsulin.Value, CarbRatioCarb,
                SensitivityInsulin.Value, SensitivityBg)
            {
                Id = _id
            };
        }

        private void PerformSave()
        {
            var bolusAdvisorSettings = FromViewModel();
            _timeBlocksRepository.SaveTimeBlock(bolusAdvisorSettings);
            // The "added" event fires only for new blocks, while the next-button event fires on
            // every save.
            TrackTimeBlockAddedIfNew();
            TrackNextButtonClicked();
            // Published after the repository write, so subscribers that read the repository on
            // receipt see the saved block.
            _messageBus.Publish(new BolusAdvisorSettingsChangedMessage());
            _navigator.GoBack();
        }

        private void TrackTimeBlockAddedIfNew()
        {
            if (!IsEditing)
            {
                _eventTracker.TrackEvent("advisor", "timeBlock", "added");
            }
        }

        private void TrackNextButtonClicked()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "wizardNextButtonClick");
        }

        private void BuildDefaultTimeBlock()
        {
            var settings = _settingsRepository.GetBolusSettings();
            _id = 0;
            // A new block starts at 00:00 with the global target range, carb ratio and
            // sensitivity.
            Time = new Time(0, 0);
            TargetRangeLower = settings.TargetRange.Lower;
            TargetRangeUpper = settings.TargetRange.Upper;
            // When the settings have no carb ratio, both carb ratio fields start as null;
            // sensitivity is read without that check.
            CarbRatioInsulin = (decimal?) settings.CarbRatio?.Insulin;
            CarbRatioCarb = settings.CarbRatio?.Carb;
            SensitivityInsulin = (decimal) settings.InsulinSensitivity.Insulin;
            SensitivityBg = settings.InsulinSensitivity.BloodGlucose;
        }
    }
}
