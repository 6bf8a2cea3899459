/*
 * Shows the closing screen of the advisor setup, with a title, a completion message, a single Done
 * button and a tappable settings row, all with localized text. The activity creates its view model
 * on first use and hands it to the base class through GetViewModel and GetMenuItems. The Done
 * button and the hardware back key both run CloseCommand, while the settings row runs
 * AdvancedOptionsCommand.
 */
using Android.Widget;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Localization.App;
using System.ComponentModel;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class FinishedSplashActivity : AdvisorWizardBaseActivity
    {
        #region Private Fields

        /// <summary>
        /// Created on the first read of ViewModel and reused after that, so every caller in this
        /// activity shares one instance.
        /// </summary>
        private AdvisorWizardFinishedViewModel _viewModel;

        // Title
        [InjectView(Resource.Id.title)]
        private TextView _title;

        //Content
        [InjectView(Resource.Id.textView1)]
        private TextView _textView1;

        // Navigation
        [InjectView(Resource.Id.backButton)]
        private Button _completeButton;

        /// <summary>
        /// The layout's next button has no role on this screen, so OnCreate hides it.
        /// </summary>
        [InjectView(Resource.Id.nextButton)]
        private Button _vesigialNavButton;

        [InjectView(Resource.Id.buttonDivider)]
        LinearLayout _buttonDivider;

        // Text with link
        [InjectView(Resource.Id.settingsLayout)]
        private LinearLayout _settingsLayout;

        [InjectView(Resource.Id.settingsText)]
        private TextView _settingsText;

        #endregion

        #region Public Fields

        public AdvisorWizardFinishedViewModel ViewModel
        {
            get
            {
                return _viewModel ??
                    (_viewModel = CreateViewModel<AdvisorWizardFinishedViewModel>());
            }
        }

        #endregion

        #region Protected Methods

        protected override string LabelTitle
        {
            get
            {
                return AppResources.Advisor;
            }
        }

        protected override bool HasActionBarBackButton
        {
            get
            {
                return true;
            }
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuModel;
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// Back runs the same close command as the Done button instead of the default back
        /// navigation, so both exits leave this screen the same way.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.CloseCommand.Execute(null);
        }

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.FinishedSplashScreen);

            //Title - Advisor now ready to use
            _title.Text = AppResources.AdvisorCompleteTitle;

            // Advisor has now been turned on...
            _textView1.Text = AppResources.AdvisorCompleteMessage;

            // Done button
            _completeButton.Text = AppResources.AdvisorCompleteDone;

            // Second navigation button is not used here
            _vesigialNavButton.Visibility = ViewStates.Gone;

            // Hidden together with the second button so no divider is left beside the lone Done
            // button.
            _buttonDivider.Visibility = ViewStates.Gone;

            _settingsText.Text = AppResources.AdvisorCompleteSettings;

            Bindings.BindCommand(ViewModel.CloseCommand, _completeButton);
            // The whole settings layout is bound, not just its text, so a tap anywhere in the row
            // runs the advanced options command.
            Bindings.BindCommand(ViewModel.AdvancedOptionsCommand, _settingsLayout);
        }

        #endregion
    }
}
