/*
 * Shows the view model's active insulin text in a highlighted information panel that has no
 * chevron. The text is written once when the view is created and then kept current by a one-way
 * binding to the view model.
 */
namespace Telvimex.ObleVo.Android.Presentation.Main
{
    using global::Android.OS;
    using global::Android.Views;
    using Telvimex.AccuChekConnect.Presentation.Main;
    using Telvimex.ObleVo.Android;
    using Telvimex.AccuChekConnect.Android.Extensions;
    using Telvimex.AccuChekConnect.Android.Presentation.Main;

    public class ActiveInsulinFragment : HighlightedInformationFragment
    {
        private ActiveInsulinViewModel _viewModel;

        public ActiveInsulinFragment(ActiveInsulinViewModel viewModel)
            : base(hasChevron: false)
        {
            _viewModel = viewModel;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            View.ContentDescription = "active_insulin";

            // Shows the current value at once, so the panel is filled before the binding reports
            // any later change.
            _infoText.Text = _viewModel.ActiveInsulinText;

            // Clears earlier bindings first so that running OnViewCreated again does not leave a
            // second binding next to the first.
            this.Bindings.Clear();
            this.Bindings.OneWayBind(
                _viewModel,
                vm => vm.ActiveInsulinText,
                (string activeInsulinText) => _infoText.Text = activeInsulinText);
        }
    }
}
