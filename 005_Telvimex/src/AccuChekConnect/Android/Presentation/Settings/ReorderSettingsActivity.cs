/*
 * Lists the logbook entry sections by title, in the order held by the view model's EntrySections.
 * A tap swaps the section with the one above it in that same list, saves the order through the
 * view model and rebuilds the adapter, so the list always shows the saved order.
 */
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// The order of the sections of a logbook entry: tapping a section moves it one place up, and
    /// the new order is saved at once.
    /// </summary>
    [Activity]
    public class ReorderSettingsActivity : ActivityBase
    {
        [InjectView(Resource.Id.settings_list)]
        readonly ListView _sectionList;

        ReorderSettingsViewModel _viewModel;

        public ReorderSettingsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<ReorderSettingsViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => null;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_settings);
            ShowSections();

            // Sections [A, B, C] with C tapped (position 2) become [A, C, B]. Moving further up
            // needs one tap per place.
            _sectionList.ItemClick += (_, args) =>
            {
                var position = args.Position;
                // The top section has nothing above it to swap with, so a tap on it changes
                // nothing and saves nothing.
                if (position == 0)
                {
                    return;
                }

                // The swap changes EntrySections in place, and SaveSectionOrder stores that list
                // as it now stands.
                var sections = ViewModel.EntrySections;
                var moved = sections[position];
                sections[position] = sections[position - 1];
                sections[position - 1] = moved;
                ViewModel.SaveSectionOrder();
                ShowSections();
            };
        }

        /// <summary>
        /// Builds a new adapter each time, as the plain ArrayAdapter holds copied titles and does
        /// not follow later changes to EntrySections.
        /// </summary>
        void ShowSections()
        {
            _sectionList.Adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleListItem1, ViewModel.EntrySections.Select(section => section.Title).ToList());
        }
    }
}
