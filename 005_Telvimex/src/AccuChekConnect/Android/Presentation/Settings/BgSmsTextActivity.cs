/*
 * Edits text message sharing of blood glucose results through a view model. Two check boxes are
 * bound both ways to its flags, and the recipient list is a plain string list rebuilt from
 * ViewModel.Recipients after every add, edit or delete. List positions are passed straight to the
 * view model as indexes, so the adapter's order has to match Recipients. On resume the view model
 * checks the demographics setting again.
 */
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    /// <summary>
    /// Blood glucose results by text message: sharing on or off, whether the name and birth date
    /// go with them, and the phone numbers they go to (tap one to change it, hold it to delete it).
    /// </summary>
    [Activity]
    public class BgSmsTextActivity : ActivityBase
    {
        [InjectView(Resource.Id.bgSmsText_enabled)]
        readonly CheckBox _enabledCheckBox;

        [InjectView(Resource.Id.bgSmsText_demographics)]
        readonly CheckBox _demographicsCheckBox;

        [InjectView(Resource.Id.bgSmsText_new_recipient)]
        readonly EditText _newRecipientEditText;

        [InjectView(Resource.Id.bgSmsText_add_recipient)]
        readonly Button _addRecipientButton;

        [InjectView(Resource.Id.bgSmsText_recipients)]
        readonly ListView _recipientList;

        BgSmsTextViewModel _viewModel;

        public BgSmsTextViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<BgSmsTextViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.SettingsDataSharingEnableSmsText;

        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_bg_sms_text);

            _enabledCheckBox.Text = AppResources.SettingsDataSharingEnableSmsText;
            _demographicsCheckBox.Text = AppResources.SettingsPersonalReportInfo;
            _addRecipientButton.Text = AppResources.Add;

            Bindings.BindChecked(ViewModel, vm => vm.SmsDataSharingEnabled, _enabledCheckBox);
            Bindings.BindChecked(ViewModel, vm => vm.ShareBgDemographicsViaText, _demographicsCheckBox);
            // The add button is enabled only while CanAddMoreRecipients is true, and follows each
            // change of that value.
            Bindings.OneWayBind(ViewModel, vm => vm.CanAddMoreRecipients, canAdd => _addRecipientButton.Enabled = canAdd);

            _addRecipientButton.Click += (_, __) =>
            {
                // The typed text goes to the command as it is; the field is cleared and the list
                // rebuilt whether or not a number was added.
                ViewModel.AddRecipientCommand.Execute(_newRecipientEditText.Text);
                _newRecipientEditText.Text = string.Empty;
                ShowRecipients();
            };
            _recipientList.ItemClick += (_, args) => EditRecipient(args.Position);
            // TryDeleteRecipient is awaited, and the list is rebuilt only when it returns true;
            // otherwise the list stays as it is.
            _recipientList.ItemLongClick += async (_, args) =>
            {
                if (await ViewModel.TryDeleteRecipient(args.Position))
                {
                    ShowRecipients();
                }
            };
            // Fills the list once on creation; the handlers above rebuild it after each change.
            ShowRecipients();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Back from the personal information screen: demographics stay on only when complete.
            ViewModel.CheckDemographics();
        }

        void ShowRecipients()
        {
            // A new adapter replaces the old one each time instead of the old one being notified;
            // ToList copies Recipients, so later changes show only on the next call.
            _recipientList.Adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleListItem1, ViewModel.Recipients.ToList());
        }

        void EditRecipient(int index)
        {
            // The dialog's only view is an edit field preset with the number at that position.
            var phoneNumber = new EditText(this) { Text = ViewModel.Recipients[index] };
            new AlertDialog.Builder(this)
                .SetView(phoneNumber)
                .SetPositiveButton(AppResources.OkButton, (_, __) =>
                {
                    // Index names the entry to replace, and the list is rebuilt right after so the
                    // new number shows. Cancel does nothing and leaves the entry unchanged.
                    ViewModel.EditRecipientCommand.Execute(new EditRecipientInfo { Index = index, NewPhoneNumber = phoneNumber.Text });
                    ShowRecipients();
                })
                .SetNegativeButton(AppResources.Cancel, (_, __) => { })
                .Show();
        }
    }
}
