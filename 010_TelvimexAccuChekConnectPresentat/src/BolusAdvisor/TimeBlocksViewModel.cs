/*
 * Keeps the ordered list of time-block view models for the bolus advisor screen, loaded from
 * ITimeBlockRepository, and tracks editing and dirty state for the whole page. Blocks are ordered
 * by start time measured from the start block. The start block is the stored block with Id 1, or a
 * 06:00 block created when nothing is stored. Adding and removing blocks reaches the repository at
 * once. Save writes every block, clears editing and selection, and publishes
 * BolusAdvisorSettingsChangedMessage. Collection and item change events feed back into IsDirty,
 * IsEditing and CanAddBlock.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.PclSupport;
using TinyMessenger;

#endregion

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    /// <summary>
    /// Presents a collection of TimeBlockViewModels which are
    /// backed a series of TimeBlocks in repository
    /// </summary>
    public class TimeBlocksViewModel : ScreenViewModel
    {
        #region Fields

        /// <summary>
        /// Caps the collection size; HasRoomForMoreBlocks, and through it CanAddBlock, compare
        /// against this.
        /// </summary>
        const int MaxNumberOfTimeBlocks = 8;
        const int MinutesPerHour = 60;
        const int MinutesPerDay = 1440;
        const int HourInDay = 24;
        /// <summary>
        /// Start-time choices step by this many minutes, and 96 steps of 15 span 24 hours.
        /// </summary>
        const int TimeIncrement = 15;
        const int DesiredTimeOptionCount = 96;
        /// <summary>
        /// Id of the stored block that OrderTimeBlocks treats as the start block.
        /// </summary>
        const int ParentTimeBlockId = 1;

        /// <summary>
        /// Every TimeBlockViewModel receives this same collection in its constructor.
        /// ItemPropertyChanged on it drives OnTimeBlockPropertyChanged.
        /// </summary>
        readonly ItemTrackingObservableCollection<TimeBlockViewModel>
            _timeBlocks = new ItemTrackingObservableCollection<TimeBlockViewModel>();

        readonly ITimeBlockRepository _repository;
        readonly ITinyMessengerHub _messageHub;
        readonly IBolusSettingsRepository _bolusSettingsRepository;
        readonly IUserSettings _userSettings;
        readonly ITimeBlockValidator _timeblockValidator;
        readonly IDialogBuilder _dialogBuilder;
        readonly IEventTracker _eventTracker;
        bool _isDirty;

        #endregion

        #region Constructors

        public TimeBlocksViewModel (
            ITimeBlockRepository repository, 
            ITinyMessengerHub messageHub, 
            IBolusSettingsRepository bolusSettingsRepository,
            IUserSettings userSettings, 
            ITimeBlockValidator timeblockValidator,
            IDialogBuilder dialogBuilder,
            IEventTracker eventTracker)
        {
            _bolusSettingsRepository = bolusSettingsRepository;
            _userSettings = userSettings;
            _repository = repository;
            _messageHub = messageHub;
            _timeblockValidator = timeblockValidator;
            _dialogBuilder = dialogBuilder;
            _eventTracker = eventTracker;
            SaveCommand = new DelegateCommand (Save);
            CancelCommand = new DelegateCommand (Cancel);

            List<TimeBlock> dbBlocks = _repository.GetTimeBlocks ().ToList ();

            // When nothing is stored, a 06:00 start block is created already dirty and editing, so
            // the page opens in edit mode until Save or Cancel. It is not written to the
            // repository here.
            if (!dbBlocks.Any ())
            {
                TimeBlockViewModel starterBlock = new TimeBlockViewModel (
                    InitializeDefaultTimeBlock (),
                    _timeBlocks,
                    _userSettings, 
                    _dialogBuilder) 
                {
                        IsStartBlock = true, IsDirty = true, IsEditing = true
                };

                IsDirty = true;
                _timeBlocks.Add (starterBlock);
            }
            else
            {
                foreach (TimeBlockViewModel block in OrderTimeBlocks (dbBlocks))
                    _timeBlocks.Add (block);
            }

            // The handlers are attached after the initial fill, so loading raises neither handler.
            _timeBlocks.ItemPropertyChanged += OnTimeBlockPropertyChanged;
            _timeBlocks.CollectionChanged += (sender, e) =>
            {
                // Handles only removals, and only the first removed item. IsDirty is then
                // recomputed as the OR of the remaining blocks' flags.
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    TimeBlockViewModel tb = (TimeBlockViewModel) e.OldItems [0];
                    _repository.DeleteTimeBlock(tb.TimeBlockForPersistence);
                    RaisePropertyChanged("IsEditing");
                    RaisePropertyChanged("CanAddBlock");
                    IsDirty = _timeBlocks.Aggregate(false, (acc, block) => acc || block.IsDirty);
                }
            };
        }
            
        #endregion

        #region Commands

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        #endregion

        #region Properties

        public IReadOnlyItemTrackingCollection<TimeBlockViewModel> Blocks
        {
            get { return _timeBlocks; }
        }

        /// <summary>
        /// True while any block is editing or the page holds unsaved changes; CanAddBlock turns
        /// false in either case.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return _timeBlocks
                    .Any (block => block.IsEditing) 
                    || IsDirty;
            }
        }

        /// <summary>
        /// We only allow for a new TimeBlock to be added if no editing is
        /// in progress and there is still room for another blocks
        /// </summary>
        public bool CanAddBlock
        {
            get{ return !IsEditing && HasRoomForMoreBlocks; }
        }

        public bool IsDirty
        {
            get { return _isDirty;  }
            // Also raises IsEditing and CanAddBlock, because both are derived from IsDirty.
            set { 
                RaiseAndSetIfChanged(ref _isDirty, value);
                RaisePropertyChanged ("IsEditing");
                RaisePropertyChanged ("CanAddBlock");
            }
        }

        public int SelectedIndex
        {
            get
            {
                if (!_timeBlocks.Any (tb => tb.IsActiveSelection))
                {
                    return -1;
                }

                // Result is the zero-based position of the selected block, matching
                // the setter, which takes a zero-based index.
                return _timeBlocks.TakeWhile (tb => !tb.IsActiveSelection).Count ();
            }

            // Clears every block's selection first, so at most one block ends up selected.
            set
            {
                foreach (var blocks in _timeBlocks)
                    blocks.IsActiveSelection = false;

                _timeBlocks [value].IsActiveSelection = true;
            }
        }

        public bool HasRoomForMoreBlocks
        {
            get{ return _timeBlocks.Count < MaxNumberOfTimeBlocks; }
        }

        public bool IsUsingCarbRatio
        {
            get{ return !_userSettings.UseFixedMealAdvisor; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compares only the hour and minute of each block's StartTime, ignoring the date and the
        /// seconds.
        /// </summary>
        public bool IsTimeAlreadyTaken(Time time)
        {
            return _timeBlocks.Any (b => new Time (b.StartTime.Hour, b.StartTime.Minute).Equals (time));
        }

        public void EditBlock(int blockIndex)
        {
            if (CanEditBlock (blockIndex))
            {
                _timeBlocks [blockIndex].IsEditing = true;
            }
        }

        /// <summary>
        /// The index must be in range. Editing is then allowed when no block is editing or this
        /// block already is, which keeps edits to one block at a time.
        /// </summary>
        public bool CanEditBlock(int blockIndex)
        {
            if (blockIndex >= 0 && blockIndex < _timeBlocks.Count)
            {
                //You already have an edit going on and it is not this one
                return !_timeBlocks.Any (block => block.IsEditing) 
                    || _timeBlocks [blockIndex].IsEditing;
            }

            return false;
        }

        /// <summary>
        /// Uses index 0 as the anchor and counts from its minute of the day. It keeps multiples of
        /// 15, takes the first 96, then drops times already used, so fewer than 96 can come back.
        /// Example: an anchor at 06:10 gives 370, so the first kept value is 375 (06:15). The last
        /// is 375+95*15=1800, which becomes 06:00 tomorrow.
        /// </summary>
        public IEnumerable<DateTime> GetAvailableStartTimes()
        {
            DateTime anchorDate = _timeBlocks [0].StartTime;

            var forwardStartTimes = Enumerable.Range (anchorDate.Hour * MinutesPerHour + anchorDate.Minute, MinutesPerDay * 2)
                .Where (t => t % TimeIncrement == 0)
                .Take (DesiredTimeOptionCount)
                .Where (TimeNotStartTimeOfTimeBlocks)
                .Select (IntToDateTime);

            return forwardStartTimes;
        }

        /// <summary>
        /// Inserts and persists a default block, then opens it for editing only if CanEditBlock
        /// allows that.
        /// </summary>
        public void Add(Time time)
        {
            EditBlock (AddDefaultTimeBlockAt (time));
        }

		/// <summary>
		/// Returns the index at which the new block was inserted.
		/// </summary>
		public int AddDefaultTimeBlockAt(Time time)
        {
            var block = BuildDefaultTimeBlock (time);

            var blockViewModel = new TimeBlockViewModel (
                block, 
                _timeBlocks, 
                _userSettings, 
                _dialogBuilder);

            // Single throws unless exactly one block is flagged as the start block.
            var anchor = _timeBlocks.Single (tb => tb.IsStartBlock);

            var anchorTime = Time
                    .FromMinutes (anchor.StartTime.Hour*MinutesPerHour + anchor.StartTime.Minute)
                    .TotalMinutes ();

            // Gives each non-start block's start as minutes after the anchor, wrapped into
            // 0..1439. The values keep collection order and are not sorted, so the loop below
            // relies on the collection already being ordered.
            var orderedTimeBlockTimes = _timeBlocks
                .Where (tb => !tb.IsStartBlock)
                .Select (tb => 
                {
                    var relativeTime = Time
                        .FromMinutes(tb.StartTime.Hour*MinutesPerHour + tb.StartTime.Minute)
                        .TotalMinutes() - anchorTime;
					
                    return relativeTime < 0 ? relativeTime + MinutesPerDay : relativeTime;
                });

            // Next time inserted
            var insertionTime = time.TotalMinutes () - anchorTime;
            // Example with the anchor at 06:00 (360): 22:00 (1320) gives 960, and 02:00 gives
            // -240+1440=1200.
            insertionTime = insertionTime >= 0 ? insertionTime : insertionTime + MinutesPerDay;

            // Figure out where to insert the time block
            var insertIndex = 1;       
            // Counts the blocks at or before the insertion time. The index starts at 1 so the new
            // block lands after the start block. Example: with existing relative times 360 and
            // 1200, inserting at 960 passes 360 and stops at 1200, giving index 2. A block with
            // the same time as an existing one goes after it.
            foreach (var time2 in orderedTimeBlockTimes)
            {
                if (time2 > insertionTime) break;
                insertIndex++;
            }

            _timeBlocks.Insert (insertIndex, blockViewModel);
            // Persisted here, not on Save.
            _repository.SaveTimeBlock (block);
            TrackTimeBlockAdded();

            return insertIndex;
        }

	    private void TrackTimeBlockAdded()
	    {
		    _eventTracker.TrackEvent("advisor", "timeBlock", "added", 1);
	    }

		/// <summary>
		/// Removing the block also runs the CollectionChanged handler set up in the constructor,
		/// which refreshes IsEditing, CanAddBlock and IsDirty.
		/// </summary>
		public void Delete(TimeBlockViewModel block)
        {
            _timeBlocks.Remove (block);
            _repository.DeleteTimeBlock (block.TimeBlockForPersistence);
        }

        /// <summary>
        /// Applies and persists each block's edits, then leaves no block selected or editing. The
        /// published message notifies hub subscribers.
        /// </summary>
        public void Save()
        {
            foreach (TimeBlockViewModel block in _timeBlocks)
            {
                block.Save ();
                _repository.SaveTimeBlock (block.TimeBlockForPersistence);
                block.IsActiveSelection = false;
                block.IsEditing = false;
            }

            IsDirty = false;
            _messageHub.Publish (new BolusAdvisorSettingsChangedMessage ());
        }

        /// <summary>
        /// Reverts each block through its own Cancel and clears selection and editing. The
        /// repository is not touched here.
        /// </summary>
        public void Cancel()
        {
            foreach (TimeBlockViewModel block in _timeBlocks)
            {
                block.Cancel ();
                block.IsActiveSelection = false;
                block.IsEditing = false;
            }

            IsDirty = false;
        }

        /// <summary>
        /// Returns null when no block is editing. The block's own start time, compared including
        /// seconds, must be among the start times it offers. If it is not, a conflict result is
        /// returned without running the validator.
        /// </summary>
        public ValidationResult ValidationResultForFirstEditableTimeBlock()
        {
            TimeBlockViewModel firstEditable = _timeBlocks.FirstOrDefault (tb => tb.IsEditing);
            if (firstEditable == null)
                return null;

            var timespans = firstEditable.GetAvailableStartTimes ()
                .Select (dt => dt.TimeOfDay)
                .ToArray ();

            if (timespans.Contains (
                    new TimeSpan (firstEditable.StartTime.Hour, firstEditable.StartTime.Minute, firstEditable.StartTime.Second)))
                return firstEditable.GenerateValidationResult(_timeblockValidator);

            return ValidationResult.Invalid (AppResources.TimeBlockConflictDialog);
        }

        public void ShowAlert(string message, string title = null)
        {
            _dialogBuilder.ShowAlert (title, message, AppResources.OkButton);
        }

        /// <summary>
        /// The edit option opens block 0, and the add option runs the caller's handler.
        /// </summary>
        public void ShowTimeBlockPrompt(Action AddButtonHandler)
        {
            _dialogBuilder.ShowOptionsAlert(AppResources.TimeblockAddEditDialogTitle, AppResources.TimeblockAddEditDialogMessage,
                AppResources.TimeblockAddEditDialogButtonEditView, () => EditBlock(0),
                AppResources.TimeblockAddEditDialogButtonAdd, AddButtonHandler);
        }

        #endregion

        #region Private Methods

        static TimeBlock InitializeDefaultTimeBlock()
        {
            return new TimeBlock (new Time (6, 0));
        }

        /// <summary>
        /// Adds the minutes to today's midnight, so values of 1440 or more give a time on the next
        /// day; for example, 1800 becomes 06:00 tomorrow.
        /// </summary>
        DateTime IntToDateTime(int time)
        {
            int hour = time / MinutesPerHour;
            int minutes = time % MinutesPerHour;

            DateTime dt = SystemTime.Now ().Date;
            dt = dt.AddMinutes (minutes);

            return dt.AddHours (hour);
        }

        /// <summary>
        /// The hour wraps modulo 24, so next-day values from GetAvailableStartTimes still match
        /// blocks by time of day.
        /// </summary>
        bool TimeNotStartTimeOfTimeBlocks(int time)
        {
            int hour = (time / MinutesPerHour) % HourInDay;
            int minutes = time % MinutesPerHour;

            return ! _timeBlocks.Any (tb => {
                int tbHour = tb.StartTime.Hour;
                int tbMin = tb.StartTime.Minute;

                return hour == tbHour && minutes == tbMin;
            });
        }

        /// <summary>
        /// Throws unless exactly one stored block has Id 1. The others are sorted by minutes after
        /// the anchor, wrapped into one day. Example: with the anchor at 06:00, a block at 05:00
        /// gives -60+1440=1380 and sorts last. Results are produced lazily and enumerated by the
        /// constructor's loop.
        /// </summary>
        IEnumerable<TimeBlockViewModel> OrderTimeBlocks (List<TimeBlock> blocks)
        {
            var anchor = blocks.Single (tb => tb.Id == ParentTimeBlockId);

            var orderedBlocks = blocks.OrderBy (tb => {
                var relativeTime = tb.DesiredTime.TotalMinutes() - anchor.DesiredTime.TotalMinutes();

                return relativeTime < 0 ? relativeTime + MinutesPerDay : relativeTime;
            });

            foreach (TimeBlock tb in orderedBlocks)
            {
                if (tb.Id == ParentTimeBlockId) 
                {
                    var blockViewModel = new TimeBlockViewModel(tb, _timeBlocks, _userSettings, _dialogBuilder) { IsStartBlock = true };

                    yield return blockViewModel;
                }
                else 
                {
                    yield return new TimeBlockViewModel (tb, _timeBlocks, _userSettings, _dialogBuilder);
                }
            }
        }

        /// <summary>
        /// A new block takes its target range, carb ratio and insulin sensitivity from the current
        /// bolus settings.
        /// </summary>
        TimeBlock BuildDefaultTimeBlock (Time time)
        {
            var bolusSettings = _bolusSettingsRepository.GetBolusSettings();

            return new TimeBlock (time)
                {
                    TargetRange = bolusSettings.TargetRange,
                    CarbRatioInsulin = Convert.ToDecimal (bolusSettings.CarbRatio.Insulin),
                    CarbRatioCarb = bolusSettings.CarbRatio.Carb,
                    InsulinSensitivityInsulin = (decimal)bolusSettings.InsulinSensitivity.Insulin,
                    InsulinSensitivityBg = bolusSettings.InsulinSensitivity.BloodGlucose
                };
        }

        /// <summary>
        /// Any change on a dirty block marks the page dirty. This handler never clears IsDirty;
        /// only Save, Cancel and the removal handler do.
        /// </summary>
        void OnTimeBlockPropertyChanged (Object sender, PropertyChangedEventArgs e)
        {
            var tbViewModel = (TimeBlockViewModel)sender;

            if (tbViewModel.IsDirty)
            {
                IsDirty = tbViewModel.IsDirty || IsDirty;
            }

            if ("IsEditing".Equals ( e.PropertyName))
            {
                // certain properties are dependant upon both IsDirty and IsEditing
                // don't want to overload raise since IsDirty resets when changes are saved
                RaisePropertyChanged ("IsEditing");
                RaisePropertyChanged ("CanAddBlock");
            }
        }

        #endregion
    }
}
