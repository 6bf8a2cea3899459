/*
 * Lists the bolus advisor time blocks for the Android screen, with at most eight allowed.
 * ReloadBlocks reads the repository and, when it is empty, adds a 06:00 block with id 1. It orders
 * the blocks by minutes after the id-1 block's start, wrapping past midnight, and replaces the
 * tracked collection with one view model per block. Adding opens the add screen only below the
 * cap, and editing passes the chosen block to the navigator.
 */
#region UsingDirectives

using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Splat;
using System.Linq;
using System.Windows.Input;

#endregion

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class TimeBlocksViewModelAndroid : ScreenViewModel
    {
        private readonly ItemTrackingObservableCollection<TimeBlockViewModel> _timeBlocks;
        private readonly ITimeBlockRepository _repository;
        private readonly IBolusNavigatorAndroid _navigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IUserSettings _userSettings;

        public ICommand AddNewTimeBlockCommand { get; private set; }
        public ICommand EditTimeBlockCommand { get; private set; }

        public bool HasRoomForMoreBlocks
        {
            // Adding is allowed only while fewer than 8 blocks are listed; at 8 the add command
            // shows a toast instead.
            get { return _timeBlocks.Count < 8; }
        }

        public IReadOnlyItemTrackingCollection<TimeBlockViewModel> Blocks
        {
            get { return _timeBlocks; }
        }

        public bool HasShownAddEditDialog { get; set; }


        public TimeBlocksViewModelAndroid(ITimeBlockRepository repository, IBolusNavigatorAndroid navigator,
            IDialogBuilder dialogBuilder, IUserSettings userSettings)
        {
            _timeBlocks = new ItemTrackingObservableCollection<TimeBlockViewModel>();
            _repository = repository;
            _navigator = navigator;
            _dialogBuilder = dialogBuilder;
            _userSettings = userSettings;
            ReloadBlocks();
            HasShownAddEditDialog = false;
            AddNewTimeBlockCommand = new DelegateCommand(AddBlock);
            // The command parameter goes straight to the navigator as the block to edit.
            EditTimeBlockCommand = new DelegateCommand<TimeBlock>(navigator.EditTimeBlock);
        }

        public void ReloadBlocks()
        {
            var list = _repository.GetTimeBlocks().ToList();
            if (!list.Any())
            {
                // This default block exists only in the list shown; it is not written to the
                // repository here.
                var defaultBlock = new TimeBlock(new Time(6, 0)) { Id = 1 };
                list.Add(defaultBlock);
            }

            // Single throws unless exactly one block has id 1; an empty repository is covered by
            // the default block above, and ConfigureTimeBlockViewModel refuses to delete id 1.
            var anchor = list.Single(tb => tb.Id == 1);

            var timeBlockViewModels = list.OrderBy(tb =>
            {
                // With the anchor at 06:00 (360 minutes), a 05:00 block gives -60 + 1440 = 1380
                // and sorts last, while a 22:00 block gives 960.
                var timeDiff = tb.DesiredTime.TotalMinutes() - anchor.DesiredTime.TotalMinutes();
                if (timeDiff < 0)
                {
                    timeDiff = timeDiff + 1440;
                }
                return timeDiff;
            }).Select(tb => new TimeBlockViewModel(tb, _timeBlocks, _userSettings, _dialogBuilder)).ToList();

            // The whole collection is replaced in one step rather than changed item by item.
            _timeBlocks.Replace(timeBlockViewModels);
        }

        private void AddBlock()
        {
            if (HasRoomForMoreBlocks)
            {
                _navigator.AddTimeBlock();
            }
            else
            {
                _dialogBuilder.ShowToast(AppResources.YouAreOnlyAllowedUpTo8TimeBlocks);
            }
        }
    }
}
