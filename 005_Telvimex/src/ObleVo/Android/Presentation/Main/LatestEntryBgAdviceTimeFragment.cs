/*
 * Highlighted information panel with a chevron. It shows how long the current bolus recommendation
 * has left, and a tap runs the advisor command. A one-way binding sends each new remaining-time
 * value through a shared helper that formats it into the info text. The click handler is attached
 * when the view is created and removed when it is destroyed.
 */
namespace Telvimex.ObleVo.Android.Presentation.Main
{
    using System;
    using global::Android.OS;
    using global::Android.Views;
    using Telvimex.AccuChekConnect.Presentation.Main;
    using System.Windows.Input;
    using Telvimex.ObleVo.Android;
    using Telvimex.AccuChekConnect.Android.Extensions;
    using Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor;
    using Telvimex.AccuChekConnect.Android.Presentation.Main;

    public class LatestEntryBgAdviceTimeFragment : HighlightedInformationFragment
    {
        private RecentLogBookEntryViewModel _viewModel;
        private ICommand _advisorCommand;

        public LatestEntryBgAdviceTimeFragment(
            RecentLogBookEntryViewModel viewModel,
            ICommand advisorCommand)
            : base(hasChevron: true)
        {
            _viewModel = viewModel;
            _advisorCommand = advisorCommand;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            View.ContentDescription = "latest_entry_bg_advice";

            // Clears earlier bindings so that a repeated OnViewCreated does not add a duplicate
            // binding.
            this.Bindings.Clear();
            this.Bindings.OneWayBind(
                _viewModel,
                vm => vm.RecommendationTimeRemaining,
                this.UpdateMinutesAgoLabel);

            // Subscribed here and removed in OnDestroyView, so each created view has exactly one
            // handler.
            View.Click += View_Click;
        }

        private void View_Click(object sender, EventArgs e)
        {
            // The command runs with a null parameter.
            _advisorCommand.Execute(null);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            View.Click -= View_Click;
        }

        /// <summary>
        /// Passes the time as whole milliseconds (the cast truncates any fraction), together with
        /// verbose minute and second formats, for the helper to choose from.
        /// </summary>
        private void UpdateMinutesAgoLabel(TimeSpan timeRemaining)
        {
            AdvisorTimerDisplayHelper.DisplayRemainingTime(
                (long)timeRemaining.TotalMilliseconds,
                _infoText,
                Localization.App.AppResources.MinutesLeftVerbose,
                Localization.App.AppResources.SecondsLeftVerbose);
        }
    }
}
