using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// The advisor's time blocks, in the order of the day from the first block: each shows its
    /// start time, tapping one opens it for editing, and a new block can be added while there is
    /// room. The list is read again whenever the screen comes back from a block.
    /// </summary>
    [Activity]
    public class TimeBlockSettingsActivity : ActivityBase
    {
        private TimeBlocksViewModelAndroid _viewModel;

        [InjectView(Resource.Id.time_blocks_list)]
        private ListView _blocksList;

        [InjectView(Resource.Id.time_blocks_add)]
        private Button _addButton;

        public TimeBlocksViewModelAndroid ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<TimeBlocksViewModelAndroid>()); }
        }

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return AppResources.TimeBlocks; }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.time_block_settings);
            _addButton.Text = AppResources.TimeblockAddEditDialogButtonAdd;
            Bindings.BindCommand(ViewModel.AddNewTimeBlockCommand, _addButton);
            _blocksList.ItemClick += (sender, args) =>
                ViewModel.EditTimeBlockCommand.Execute(ViewModel.Blocks[args.Position].TimeBlockForPersistence);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel.ReloadBlocks();
            _blocksList.Adapter = new GenericAdapter<TimeBlockViewModel>(this, ViewModel.Blocks.ToList(), Resource.Layout.TextPickerListItem,
                (view, block) => view.FindViewById<TextView>(Resource.Id.image_pick_list_item_text).Text = block.StartTimeDisplay);
        }
    }
}
