using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AppIntro;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.AppIntro
{
    /// <summary>
    /// The introduction: its pages one after the other, with Skip on every page and Done on the
    /// last one.
    /// </summary>
    [Activity]
    public class AppIntroActivity : ActivityBase
    {
        private const string PageKey = "AppIntroPage";

        [InjectView(Resource.Id.app_intro_title)] private TextView _titleText;
        [InjectView(Resource.Id.app_intro_description)] private TextView _descriptionText;
        [InjectView(Resource.Id.app_intro_skip_button)] private Button _skipButton;
        [InjectView(Resource.Id.app_intro_next_button)] private Button _nextButton;
        [InjectView(Resource.Id.app_intro_done_button)] private Button _doneButton;

        private AppIntroViewModel _viewModel;
        private IList<AppIntroPageViewModel> _pages;
        private int _page;

        public AppIntroViewModel ViewModel => _viewModel ?? (_viewModel = this.CreateViewModel<AppIntroViewModel>());

        public override string AnalyticsScreenName => _pages == null ? base.AnalyticsScreenName : _pages[_page].AnalyticsScreenName;

        protected override bool HasActionBarBackButton => false;

        protected override string LabelTitle => AppResources.ShortAppName;

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => MenuHelper.MenuIrrelevant();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_app_intro);

            _pages = ViewModel.GetOrderedPages();
            _page = savedInstanceState?.GetInt(PageKey, 0) ?? 0;

            _skipButton.Text = ViewModel.SkipButtonText;
            _nextButton.Text = AppResources.NextButton;
            _doneButton.Text = ViewModel.DoneButtonText;
            _nextButton.Click += (sender, e) => ShowPage(_page + 1);
            Bindings.BindCommand(ViewModel.SkipCommand, _skipButton);
            Bindings.BindCommand(ViewModel.DoneCommand, _doneButton);

            ShowPage(_page);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutInt(PageKey, _page);
            base.OnSaveInstanceState(outState);
        }

        private void ShowPage(int page)
        {
            _page = page;
            _titleText.Text = _pages[page].Title;
            _descriptionText.Text = _pages[page].Description;
            var isLast = page == _pages.Count - 1;
            _nextButton.Visibility = isLast ? ViewStates.Gone : ViewStates.Visible;
            _doneButton.Visibility = isLast ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
