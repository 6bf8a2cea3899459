using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// The code from the healthcare professional that unlocks the advisor set-up; submitting it
    /// has it checked before the set-up goes on.
    /// </summary>
    [Activity]
    public class HCPEntryActivity : AdvisorWizardBaseActivity
    {
        private HCPEntryViewModel _viewModel;

        [InjectView(Resource.Id.hcp_entry_code)]
        private EditText _codeField;

        [InjectView(Resource.Id.hcp_entry_back)]
        private Button _backButton;

        [InjectView(Resource.Id.hcp_entry_submit)]
        private Button _submitButton;

        public HCPEntryViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<HCPEntryViewModel>()); }
        }

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return AppResources.VerifyHcpTitle; }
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
            SetContentView(Resource.Layout.hcp_entry);
            _backButton.Text = AppResources.BackButton;
            _submitButton.Text = AppResources.NextButton;
            _codeField.Text = ViewModel.HCPCode;
            _codeField.TextChanged += (sender, args) => ViewModel.HCPCode = _codeField.Text;
            Bindings.BindCommand(ViewModel.GoBackCommand, _backButton);
            Bindings.BindCommand(ViewModel.SubmitHCPCodeCommand, _submitButton);
        }
    }
}
