/*
 * Backs the introduction screens, shown either during the EULA flow or later on request.
 * GetOrderedPages supplies the page texts and analytics names, and SetData or restored state
 * records whether the EULA flow is active. The skip and done commands both call Finish, which uses
 * that flag to choose between moving on to setup or home and simply going back. Only the flag is
 * kept across state serialization.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.AppIntro
{
    /// <summary>
    /// Plain data for one intro page: its type, localized texts and the screen name reported to
    /// analytics.
    /// </summary>
    public class AppIntroPageViewModel
    {
        public AppIntroPageType PageType { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string AnalyticsScreenName { get; set; }
    }

    public class AppIntroViewModel : ViewModelBase, IAcceptData<bool>, ISerializeState
    {
        public string SkipButtonText
        {
            get { return AppResources.AppIntroSkipButton; }
        }

        public string DoneButtonText
        {
            get { return AppResources.AppIntroDoneButton; }
        }

        /// <summary>
        /// Decides in Finish whether leaving the intro continues the EULA flow or returns to the
        /// previous screen.
        /// </summary>
        public bool IsInEulaProcess { get; private set; }

        public ICommand SkipCommand { get; private set; }

        public ICommand DoneCommand { get; private set; }

        private readonly IEulaNavigator _navigator;
        private readonly IUserSettings _userSettings;
        private readonly IEventTracker _tracker;

        public AppIntroViewModel(
            IEulaNavigator navigator,
            IUserSettings userSettings,
            IEventTracker tracker)
        {
            _navigator = navigator;
            _userSettings = userSettings;
            _tracker = tracker;

            // Skip and done differ only in the action string sent to analytics.
            SkipCommand = new DelegateCommand(() => Finish("skipped"));
            DoneCommand = new DelegateCommand(() => Finish("completed"));
        }

        /// <summary>
        /// Builds a new list of five pages on each call, reading the localized texts from the
        /// resources at the time of the call.
        /// </summary>
        public IList<AppIntroPageViewModel> GetOrderedPages()
        {
            return new List<AppIntroPageViewModel>
            {
                new AppIntroPageViewModel
                {
                    PageType = AppIntroPageType.AutoTxBg,
                    Title = AppResources.AppIntroAutoTxBgTitle,
                    Description = AppResources.AppIntroAutoTxBgDescription,
                    AnalyticsScreenName = "Introduction Auto-Transfer BG Data"
                },
                new AppIntroPageViewModel
                {
                    PageType = AppIntroPageType.BolusAdvisor,
                    Title = AppResources.AppIntroBolusAdvisorTitle,
                    Description = AppResources.AppIntroBolusAdvisorDescription,
                    AnalyticsScreenName = "Introduction Bolus Advisor"
                },
                new AppIntroPageViewModel
                {
                    PageType = AppIntroPageType.HelpWithBg,
                    Title = AppResources.AppIntroHelpWithBgTitle,
                    Description = AppResources.AppIntroHelpWithBgDescription,
                    AnalyticsScreenName = "Introduction Help with BG"
                },
                new AppIntroPageViewModel
                {
                    PageType = AppIntroPageType.Diary,
                    Title = AppResources.AppIntroDiaryTitle,
                    Description = AppResources.AppIntroDiaryDescription,
                    AnalyticsScreenName = "Introduction Diary with Pictures"
                },
                new AppIntroPageViewModel
                {
                    PageType = AppIntroPageType.DataViewShare,
                    Title = AppResources.AppIntroDataViewShareTitle,
                    Description = AppResources.AppIntroDataViewShareDescription,
                    AnalyticsScreenName = "Introduction Data Sharing and Viewing"
                }
            };
        }

        public void SetData(bool isInEulaProcess)
        {
            IsInEulaProcess = isInEulaProcess;
        }

        string ISerializeState.GetSerializedState()
        {
            // bool.ToString yields "True" or "False", which bool.Parse below reads back, so the
            // flag round-trips through state.
            return IsInEulaProcess.ToString();
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            IsInEulaProcess = bool.Parse(serializedState);
        }

        private void Finish(string analyticsAction)
        {
            // Only the EULA flow reports the intro outcome, then shows the setup screen when user
            // settings ask for it and otherwise the home screen. Outside the flow nothing is
            // tracked and the screen just goes back.
            if (IsInEulaProcess)
            {
                _tracker.TrackEvent("introduction", analyticsAction, "", 1);

                if (_userSettings.ShowSetupScreen())
                {
                    _navigator.ShowSetupScreen();
                }
                else
                {
                    _navigator.ShowHomeScreen(true);
                }
            }
            else
            {
                _navigator.GoBack();
            }
        }
    }
}
