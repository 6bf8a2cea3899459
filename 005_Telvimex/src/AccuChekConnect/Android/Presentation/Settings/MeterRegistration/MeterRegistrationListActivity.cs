using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.MeterRegistration;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.MeterRegistration
{
    /// <summary>
    /// The meters paired with the app: a meter not yet registered opens the registration form
    /// when tapped; a registered one shows its e-mail and the marketing opt-in, which is sent to
    /// the registration service when changed.
    /// </summary>
    [Activity]
    public class MeterRegistrationListActivity : ActivityBase
    {
        [InjectView(Resource.Id.meterRegistrationList_list)]
        readonly ListView _meterList;

        MeterRegistrationListViewModel _viewModel;

        public MeterRegistrationListViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<MeterRegistrationListViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.RegisterMeterButton;

        protected override MenuViewModel GetMenuItems() => ViewModel.Menu;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_meter_registration_list);
            _meterList.Adapter = ReactiveAdapter.Create(context: this, viewModels: ViewModel.Meters, layoutId: Resource.Layout.listitem_registered_meter, viewHandler: SetupMeterItem);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // A meter registered on the form shows as registered on return.
            ViewModel.LoadData();
        }

        void SetupMeterItem(View view, MeterInfoViewModel meter)
        {
            view.FindViewById<TextView>(Resource.Id.meterRegistrationItem_name).Text = $"{meter.ModelName} {meter.SerialNumber}";
            view.FindViewById<TextView>(Resource.Id.meterRegistrationItem_status).Text = meter.IsRegistered ? meter.RegisteredEmail : AppResources.RegisterMeterButton;

            var optIn = view.FindViewById<CheckBox>(Resource.Id.meterRegistrationItem_opt_in);
            optIn.Visibility = meter.IsRegistered ? ViewStates.Visible : ViewStates.Gone;
            // A click handler rather than a checked-change listener, so binding Checked here does
            // not send an update.
            optIn.Checked = meter.OptedIn;
            optIn.SetOnClickListener(ClickListener.New(_ => ViewModel.UpdateSettings(meter, optIn.Checked)));

            view.SetOnClickListener(meter.IsRegistered ? null : ClickListener.New(_ => ViewModel.RegisterMeterCommand.Execute(meter)));
        }
    }
}
