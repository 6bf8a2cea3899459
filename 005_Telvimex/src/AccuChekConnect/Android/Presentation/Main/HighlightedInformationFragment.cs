/*
 * Base fragment for one highlighted home-screen item. It inflates a shared layout, injects the
 * text and chevron views once the view exists, and shows or hides the chevron according to the
 * flag given to the constructor.
 */
using Telvimex.AccuChekConnect.Android.Extensions;
using AndroidX.Fragment.App;
using Android.Views;
using Android.OS;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    public abstract class HighlightedInformationFragment : BindableFragment
    {
        [InjectView(Resource.Id.highlighted_info_text)]
        protected TextView _infoText;

        [InjectView(Resource.Id.highlighted_info_chevron)]
        protected ImageView _chevron;

        private bool _hasChevron;

        public HighlightedInformationFragment(bool hasChevron)
        {
            _hasChevron = hasChevron;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.home_highlighted_info_item, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Injection must run before _chevron is touched, because the injected fields are only
            // filled by this call.
            this.InjectViews();

            _chevron.Visibility = _hasChevron ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
