/*
 * Shows a static help page for the three-day profile. The page has twelve text views in four
 * groups: blocks 1 and 2 stand alone, block 3 has five sub-items and block 4 has three. Each text
 * view has its own bullet view. OnCreate sets the layout and then SetUpText fills every view once
 * from AppResources. The view model is created lazily on first access. Its only use here is to
 * supply the menu items and to be handed to the base class through GetViewModel. The base class
 * also reads the back-button flag and the title from the overrides.
 */
using System.ComponentModel;
using Android.App;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    [Activity]
    public class ThreeDayHelpActivity : ActivityBase
    {
        /// <summary>
        /// Views are matched by resource id. Each text field has a matching bullet field further
        /// down, which gives twelve of each.
        /// </summary>
        [InjectView(Resource.Id.three_day_help_block_1)]
        private TextView _helpBlock1;
        [InjectView(Resource.Id.three_day_help_block_2)]
        private TextView _helpBlock2;
        [InjectView(Resource.Id.three_day_help_block_3)]
        private TextView _helpBlock3;
        [InjectView(Resource.Id.three_day_help_block_3_sub_1)]
        private TextView _helpBlock3Sub1;
        [InjectView(Resource.Id.three_day_help_block_3_sub_2)]
        private TextView _helpBlock3Sub2;
        [InjectView(Resource.Id.three_day_help_block_3_sub_3)]
        private TextView _helpBlock3Sub3;
        [InjectView(Resource.Id.three_day_help_block_3_sub_4)]
        private TextView _helpBlock3Sub4;
        [InjectView(Resource.Id.three_day_help_block_3_sub_5)]
        private TextView _helpBlock3Sub5;
        [InjectView(Resource.Id.three_day_help_block_4)]
        private TextView _helpBlock4;
        [InjectView(Resource.Id.three_day_help_block_4_sub_1)]
        private TextView _helpBlock4Sub1;
        [InjectView(Resource.Id.three_day_help_block_4_sub_2)]
        private TextView _helpBlock4Sub2;
        [InjectView(Resource.Id.three_day_help_block_4_sub_3)]
        private TextView _helpBlock4Sub3;

        /// <summary>
        /// Bullets are separate views, so the marker can differ by nesting level while the text
        /// stays the same.
        /// </summary>
        [InjectView(Resource.Id.three_day_help_block_1_bulletpoint)]
        private TextView _helpBlock1Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_2_bulletpoint)]
        private TextView _helpBlock2Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_3_bulletpoint)]
        private TextView _helpBlock3Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_3_sub_1_bulletpoint)]
        private TextView _helpBlock3Sub1Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_3_sub_2_bulletpoint)]
        private TextView _helpBlock3Sub2Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_3_sub_3_bulletpoint)]
        private TextView _helpBlock3Sub3Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_3_sub_4_bulletpoint)]
        private TextView _helpBlock3Sub4Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_3_sub_5_bulletpoint)]
        private TextView _helpBlock3Sub5Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_4_bulletpoint)]
        private TextView _helpBlock4Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_4_sub_1_bulletpoint)]
        private TextView _helpBlock4Sub1Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_4_sub_2_bulletpoint)]
        private TextView _helpBlock4Sub2Bulletpoint;
        [InjectView(Resource.Id.three_day_help_block_4_sub_3_bulletpoint)]
        private TextView _helpBlock4Sub3Bulletpoint;

        /// <summary>
        /// Stays null until ViewModel is first read.
        /// </summary>
        private ThreeDayHelpViewModel _viewModel;

        /// <summary>
        /// The first read creates the view model and caches it. GetViewModel and GetMenuItems
        /// therefore share one instance, whichever of them runs first.
        /// </summary>
        public ThreeDayHelpViewModel ViewModel =>
            _viewModel ?? (_viewModel = CreateViewModel<ThreeDayHelpViewModel>());

        /// <summary>
        /// Returns the cached view model, typed as INotifyPropertyChanged for the base class.
        /// </summary>
        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout must be set before SetUpText, because the injected fields point into it.
            // SetUpText assumes those fields are filled by this point.
            SetContentView(Resource.Layout.three_day_help);
            SetUpText();
        }

        /// <summary>
        /// The menu comes entirely from the view model.
        /// </summary>
        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        protected override bool HasActionBarBackButton => true;

        /// <summary>
        /// The title is the localized TdhTitle string.
        /// </summary>
        protected override string LabelTitle => AppResources.TdhTitle;


        /// <summary>
        /// Nothing is bound; each string is assigned once per OnCreate. All text comes from
        /// AppResources, so it follows the app's localization.
        /// </summary>
        private void SetUpText()
        {
            _helpBlock1.Text = AppResources.ThreeDayHelpBlock1;
            _helpBlock2.Text = AppResources.ThreeDayHelpBlock2;

            _helpBlock3.Text = AppResources.ThreeDayHelpBlock3;
            _helpBlock3Sub1.Text = AppResources.ThreeDayHelpBlock3Sub1;
            _helpBlock3Sub2.Text = AppResources.ThreeDayHelpBlock3Sub2;
            _helpBlock3Sub3.Text = AppResources.ThreeDayHelpBlock3Sub3;
            _helpBlock3Sub4.Text = AppResources.ThreeDayHelpBlock3Sub4;
            _helpBlock3Sub5.Text = AppResources.ThreeDayHelpBlock3Sub5;

            _helpBlock4.Text = AppResources.ThreeDayHelpBlock4;
            _helpBlock4Sub1.Text = AppResources.ThreeDayHelpBlock4Sub1;
            _helpBlock4Sub2.Text = AppResources.ThreeDayHelpBlock4Sub2;
            _helpBlock4Sub3.Text = AppResources.ThreeDayHelpBlock4Sub3;

            // Top-level blocks 1 to 4 get FirstLevelBulletpoint, and their sub-items get
            // SecondLevelBulletpoint. A new sub-item needs both a text field and a bullet field
            // set to the matching level.
            _helpBlock1Bulletpoint.Text = AppResources.FirstLevelBulletpoint;
            _helpBlock2Bulletpoint.Text = AppResources.FirstLevelBulletpoint;
            _helpBlock3Bulletpoint.Text = AppResources.FirstLevelBulletpoint;
            _helpBlock3Sub1Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock3Sub2Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock3Sub3Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock3Sub4Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock3Sub5Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock4Bulletpoint.Text = AppResources.FirstLevelBulletpoint;
            _helpBlock4Sub1Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock4Sub2Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
            _helpBlock4Sub3Bulletpoint.Text = AppResources.SecondLevelBulletpoint;
        }
    }
}
