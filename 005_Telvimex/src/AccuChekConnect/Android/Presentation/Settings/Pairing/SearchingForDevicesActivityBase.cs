/*
 * Base for the screens that search for Bluetooth devices and pair with the one the user picks. A
 * subclass supplies the view model, the meter image and the bottom spacing below that image.
 * Searching starts on resume, and the progress bar follows IsSearching. Every change to
 * DevicesFound, and every switch of IsPairing to true, rebuilds the device list. Tapping a row
 * hides the keyboard and runs PairCommand with that row's index. The back key and the Back button
 * both run BackCommand.
 */
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;
using AppResources = Telvimex.AccuChekConnect.Localization.App.AppResources;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing
{
    public abstract class SearchingForDevicesActivityBase : PairingActivityBase
    {
        [InjectView(Resource.Id.pair_accu_chek_connect_progress)] protected readonly ProgressBar _progressBar;
        [InjectView(Resource.Id.pair_message_text)] protected readonly TextView _setupPhoneMsg;
        [InjectView(Resource.Id.found_devices)] protected readonly LinearLayout _meterLayout;
        [InjectView(Resource.Id.pair_accu_chek_connect_ok)] protected readonly Button _okButton;
        [InjectView(Resource.Id.pair_accu_chek_connect_cancel)] protected readonly Button _backButton;
        [InjectView(Resource.Id.divider)] protected readonly LinearLayout _divider;
        [InjectView(Resource.Id.meter_image)] protected readonly ImageView _searchForDevicesImage;

        /// <summary>
        /// Subclass hooks. CreateViewModel is called once by the lazy ViewModel property, and the
        /// other two are read once while the screen is set up.
        /// </summary>
        protected abstract SearchingForDevicesViewModelBase CreateViewModel();
        protected abstract Drawable GetMeterImage();
        protected abstract int GetImageBottomMarginInDp();

        protected override bool HasActionBarBackButton => true;
        protected override string LabelTitle => ViewModel.NavigationTitleText;

        private SearchingForDevicesViewModelBase _viewModel;
        public SearchingForDevicesViewModelBase ViewModel => _viewModel ?? (_viewModel = CreateViewModel());
        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SearchForDevicesActivity);
            SetUpLocalization();
            SetupBindings();
            // The search screen has no Start step, so the OK button and its divider are hidden
            // after the other setup has run.
            _okButton.Visibility = global::Android.Views.ViewStates.Gone;
            _divider.Visibility = global::Android.Views.ViewStates.Gone;
        }

        private void SetUpLocalization()
        {
            _setupPhoneMsg.Text = ViewModel.InstructionsText;
            _searchForDevicesImage.SetImageDrawable(GetMeterImage());
            // Only the bottom padding is changed; the other three sides keep the values the layout
            // gives them.
            _searchForDevicesImage.SetPadding(_searchForDevicesImage.PaddingLeft, _searchForDevicesImage.PaddingTop, _searchForDevicesImage.PaddingRight, ConvertDpToPixels(GetImageBottomMarginInDp()));
            _okButton.Text = ViewModel.StartButtonText;
            _backButton.Text = ViewModel.BackButtonText;
        }

        private int ConvertDpToPixels(int dp)
        {
            // Scales by screen density and cuts off the fraction. For example, 25 dp at density
            // 2.0 gives 50 px, and 25 dp at density 1.5 gives 37 px (37.5 cut down).
            return (int)(dp * Resources.DisplayMetrics.Density);
        }

        private void SetupBindings()
        {
            Bindings.BindCommand(ViewModel.BackCommand, _backButton);
            Bindings.OneWayBind<SearchingForDevicesViewModelBase, bool>(ViewModel, vm => vm.IsSearching, UpdateSearchIndication);
            // Any change to the collection, of whatever kind, rebuilds the whole list instead of
            // updating a single row.
            ViewModel.DevicesFound.CollectionChanged += (sender, e) => ReloadDeviceTable();
            Bindings.OneWayBind<SearchingForDevicesViewModelBase, bool>(ViewModel, vm => vm.IsPairing, isPairing =>
            {
                // The list is also redrawn when pairing begins; the value false is ignored.
                if (isPairing)
                    ReloadDeviceTable();

            });
        }

        private void UpdateSearchIndication(bool isSearching)
        {
            _progressBar.Visibility = isSearching ? ViewStates.Visible : ViewStates.Invisible;
        }

        private void ReloadDeviceTable()
        {
            // Old rows are always removed first, so an empty device list leaves the area blank.
            _meterLayout.RemoveAllViews();
            uint row = 0;
            if (!ViewModel.DevicesFound.Any())
            {
                return;
            }
            foreach (var bluetoothDevice in ViewModel.DevicesFound)
            {
                // The row number is copied into a variable inside the loop, so each click handler
                // keeps its own index. The shared counter would hold the final count by the time
                // any row is clicked.
                var innerRow = row;
                var rowLayout = (RelativeLayout)LayoutInflater.From(this).Inflate(Resource.Layout.DeviceRow, null);
                var layout = (RelativeLayout)rowLayout.FindViewById(Resource.Id.passkey_layout);
                var serialNo = (TextView)rowLayout.FindViewById(Resource.Id.serialNoText);
                layout.Focusable = true;
                layout.FocusableInTouchMode = true;
                // Every row asks for focus in turn, so the last row added ends up focused. That
                // gives HideSoftKeyboard a focused view to read its window token from.
                layout.RequestFocus();
                serialNo.Text = bluetoothDevice.Name;
                // The index follows the enumeration order of DevicesFound at the time the list was
                // built. For example, the third row passes 2 to PairCommand.
                layout.Click += (o, e) => DeviceClick((int)innerRow);
                _meterLayout.AddView(rowLayout);
                row += 1;
            }
        }

        private void DeviceClick(int deviceRow)
        {
            // The keyboard is hidden before the pair command starts.
            RequestHideKeyboard();
            ViewModel.PairCommand.Execute(deviceRow);
        }

        private void RequestHideKeyboard()
        {
            // Sets the window so the keyboard stays hidden, then hides any keyboard that is
            // already open.
            Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            HideSoftKeyboard();
        }

        private void HideSoftKeyboard()
        {
            var view = CurrentFocus;
            var inputManager = (global::Android.Views.InputMethods.InputMethodManager)GetSystemService(InputMethodService);
            // Uses the window token of the view that currently has focus.
            inputManager.HideSoftInputFromWindow(view.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Searching is started only when it is not already running, so returning to the screen
            // does not restart an active search.
            if (!ViewModel.IsSearching)
                ViewModel.StartSearching();
        }

        public override void OnBackPressed()
        {
            // The back key goes through BackCommand, the same command the Back button is bound to.
            ViewModel.BackCommand.Execute(null);
        }
    }
}
