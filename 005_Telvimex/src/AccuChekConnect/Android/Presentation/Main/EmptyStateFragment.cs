using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    /// <summary>
    /// Fills a home-screen slot that has nothing to show yet (no entries, no active test) with an
    /// empty view, so the slot keeps its place in the layout.
    /// </summary>
    public class EmptyStateFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return new FrameLayout(inflater.Context);
        }
    }
}
