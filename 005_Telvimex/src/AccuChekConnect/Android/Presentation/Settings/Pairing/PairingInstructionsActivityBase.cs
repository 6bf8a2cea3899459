/*
 * Base for the pairing-instructions screens. A subclass supplies the view model and the
 * illustration, and this class fills the shared PairInstructions layout with them. The instruction
 * text and the title come from the view model, the Next button runs its NextCommand, and the Back
 * button behaves like the system back key.
 */
using System.ComponentModel;
using Android.App;
using Android.Graphics.Drawables;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.MeterPairing;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.Pairing
{
    public abstract class PairingInstructionsActivityBase : PairingActivityBase
    {
        [InjectView(Resource.Id.pair_instructions_ok)] protected readonly Button _okButton;
        [InjectView(Resource.Id.pair_instructions_cancel)] protected readonly Button _backButton;
        [InjectView(Resource.Id.pair_instructions_text)] protected readonly TextView _pairInstructionText;
        [InjectView(Resource.Id.pair_instructions_image)] protected readonly ImageView _pairInstructionsImage;

        /// <summary>
        /// Each subclass picks the concrete view model; the ViewModel property calls this once and
        /// caches the result.
        /// </summary>
        protected abstract PairingInstructionsViewModelBase CreateViewModel();

        protected override bool HasActionBarBackButton => true;
        /// <summary>
        /// Reading the title goes through ViewModel, so the view model is created the first time
        /// the title is read if it does not exist yet.
        /// </summary>
        protected override string LabelTitle => ViewModel.NavigationTitle;

        private PairingInstructionsViewModelBase _viewModel;

        public PairingInstructionsViewModelBase ViewModel => _viewModel ?? (_viewModel = CreateViewModel());
        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout is set before SetUpLocalization and SetupBindings, because both of them
            // use the view fields.
            SetContentView(Resource.Layout.PairInstructions);
            SetUpLocalization();
            SetupBindings();
        }

        private void SetUpLocalization()
        {
            _backButton.Text = Localization.App.AppResources.BackButton;
            _okButton.Text = Localization.App.AppResources.NextButton;
            _pairInstructionText.Text = ViewModel.InstructionsText;
            _pairInstructionsImage.SetImageDrawable(GetPairingInstructionImage());
        }

        private void SetupBindings()
        {
            Bindings.BindCommand(ViewModel.NextCommand, _okButton);
            // Back calls OnBackPressed, so a subclass override of the back key also applies to
            // this button.
            _backButton.Click += (sender, args) => OnBackPressed();
        }

        /// <summary>
        /// Drawable shown above the instruction text, provided by each subclass.
        /// </summary>
        protected abstract Drawable GetPairingInstructionImage();
    }
}
