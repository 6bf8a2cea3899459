/*
 * Shows a static help page made of three blocks of localized text, each with its own sub-points.
 * OnCreate loads the layout and then SetUpText fills every text view and bullet view from
 * AppResources. Block 1 has two sub-points, block 2 has five and block 3 has three, so there are
 * 13 text views and 13 bullet views in all. Top-level blocks get FirstLevelBulletpoint and
 * sub-points get SecondLevelBulletpoint. The view model only supplies the menu, through
 * GetMenuItems. Apart from the lazily created view model, the activity keeps no state.
 */
using System.ComponentModel;

using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Autofac;
using AndroidApp = Android.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;
using Application = Android.App.Application;
using Telvimex.AccuChekConnect.Android.Extensions;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    /// <summary>
    /// Registered as an activity with default attribute settings, with no launch mode or theme of
    /// its own, unlike the dialog-style three-day activities.
    /// </summary>
    [AndroidApp.Activity]
    public class TestingInPairsHelpActivity : ActivityBase
    {
        /// <summary>
        /// The view model is created on first access and cached in _viewModel, so GetViewModel,
        /// GetMenuItems and any later caller all share one instance.
        /// </summary>
        public TestingInPairsHelpViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<TestingInPairsHelpViewModel>());

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        /// <summary>
        /// SetUpText must run after SetContentView, because the injected TextView fields belong to
        /// TestingInPairsHelpLayout and are read straight away.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.TestingInPairsHelpLayout);
            SetUpText();
        }

        /// <summary>
        /// The menu comes from the view model's MenuViewModel instead of MenuHelper.MenuIrrelevant,
        /// so this screen gets real menu entries.
        /// </summary>
        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.TipHelpTitle;

        /// <summary>
        /// Each block or sub-point text view has a matching bullet view, and both names come from
        /// the same block/sub pair. When a line is added to the layout, add its text assignment,
        /// its bullet assignment and two injected fields.
        /// </summary>
        private void SetUpText()
        {
            _helpBlock1.Text = AppResources.TipHelpBlock1;
            _helpBlock1Sub1.Text = AppResources.TipHelpBlock1Sub1;
            _helpBlock1Sub2.Text = AppResources.TipHelpBlock1Sub2;
            _helpBlock2.Text = AppResources.TipHelpBlock2;
            _helpBlock2Sub1.Text = AppResources.TipHelpBlock2Sub1;
            _helpBlock2Sub2.Text = AppResources.TipHelpBlock2Sub2;
            _helpBlock2Sub3.Text = AppResources.TipHelpBlock2Sub3;
            _helpBlock2Sub4.Text = AppResources.TipHelpBlock2Sub4;
            _helpBlock2Sub5.Text = AppResources.TipHelpBlock2Sub5;
            _helpBlock3.Text = AppResources.TipHelpBlock3;
            _helpBlock3Sub1.Text = AppResources.TipHelpBlock3Sub1;
            _helpBlock3Sub2.Text = AppResources.TipHelpBlock3Sub2;
            _helpBlock3Sub3.Text = AppResources.TipHelpBlock3Sub3;

            // Bullet glyphs come from resources instead of being hard-coded, so each locale can
            // choose its own symbols. Rows named without "Sub" use the first-level glyph and rows
            // with "Sub" use the second-level one.
            _helpBlock1Bulletpoint.Text = AppResources.FirstLevelBulletpoint;
            _helpBlock1Sub1Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock1Sub2Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock2Bulletpoint.Text = AppResources.FirstLevelBulletpoint;
            _helpBlock2Sub1Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock2Sub2Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock2Sub3Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock2Sub4Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock2Sub5Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock3Bulletpoint.Text = AppResources.FirstLevelBulletpoint;
            _helpBlock3Sub1Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock3Sub2Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock3Sub3Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
        }

        /// <summary>
        /// Each field is tagged with the id of a view in TestingInPairsHelpLayout. SetUpText reads
        /// these fields right after SetContentView, so they are expected to be filled by then.
        /// </summary>
        [InjectView(Resource.Id.helpBlock1)]
        private TextView _helpBlock1;
        [InjectView(Resource.Id.helpBlock1Sub1)]
        private TextView _helpBlock1Sub1;
        [InjectView(Resource.Id.helpBlock1Sub2)]
        private TextView _helpBlock1Sub2;
        [InjectView(Resource.Id.helpBlock2)]
        private TextView _helpBlock2;
        [InjectView(Resource.Id.helpBlock2Sub1)]
        private TextView _helpBlock2Sub1;
        [InjectView(Resource.Id.helpBlock2Sub2)]
        private TextView _helpBlock2Sub2;
        [InjectView(Resource.Id.helpBlock2Sub3)]
        private TextView _helpBlock2Sub3;
        [InjectView(Resource.Id.helpBlock2Sub4)]
        private TextView _helpBlock2Sub4;
        [InjectView(Resource.Id.helpBlock2Sub5)]
        private TextView _helpBlock2Sub5;
        [InjectView(Resource.Id.helpBlock3)]
        private TextView _helpBlock3;
        [InjectView(Resource.Id.helpBlock3Sub1)]
        private TextView _helpBlock3Sub1;
        [InjectView(Resource.Id.helpBlock3Sub2)]
        private TextView _helpBlock3Sub2;
        [InjectView(Resource.Id.helpBlock3Sub3)]
        private TextView _helpBlock3Sub3;

        /// <summary>
        /// Bullet ids in the layout use "BulletPoint" with a capital P, while the field names use
        /// "Bulletpoint". The attribute's id is what matters.
        /// </summary>
        [InjectView(Resource.Id.helpBlock1BulletPoint)]
        private TextView _helpBlock1Bulletpoint;
        [InjectView(Resource.Id.helpBlock1Sub1BulletPoint)]
        private TextView _helpBlock1Sub1Bulletpoint;
        [InjectView(Resource.Id.helpBlock1Sub2BulletPoint)]
        private TextView _helpBlock1Sub2Bulletpoint;
        [InjectView(Resource.Id.helpBlock2BulletPoint)]
        private TextView _helpBlock2Bulletpoint;
        [InjectView(Resource.Id.helpBlock2Sub1BulletPoint)]
        private TextView _helpBlock2Sub1Bulletpoint;
        [InjectView(Resource.Id.helpBlock2Sub2BulletPoint)]
        private TextView _helpBlock2Sub2Bulletpoint;
        [InjectView(Resource.Id.helpBlock2Sub3BulletPoint)]
        private TextView _helpBlock2Sub3Bulletpoint;
        [InjectView(Resource.Id.helpBlock2Sub4BulletPoint)]
        private TextView _helpBlock2Sub4Bulletpoint;
        [InjectView(Resource.Id.helpBlock2Sub5BulletPoint)]
        private TextView _helpBlock2Sub5Bulletpoint;
        [InjectView(Resource.Id.helpBlock3BulletPoint)]
        private TextView _helpBlock3Bulletpoint;
        [InjectView(Resource.Id.helpBlock3Sub1BulletPoint)]
        private TextView _helpBlock3Sub1Bulletpoint;
        [InjectView(Resource.Id.helpBlock3Sub2BulletPoint)]
        private TextView _helpBlock3Sub2Bulletpoint;
        [InjectView(Resource.Id.helpBlock3Sub3BulletPoint)]
        private TextView _helpBlock3Sub3Bulletpoint;

        private TestingInPairsHelpViewModel _viewModel;
    }
}
