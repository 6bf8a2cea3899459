// Stand-in for android.view.ContextThemeWrapper: a context with a theme (kept, not applied).
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper(Context @base, int themeResId)
            : base(@base)
        {
            ThemeResId = themeResId;
        }

        public int ThemeResId { get; }

        public override void StartActivity(Intent intent)
        {
            (BaseContext ?? Android.App.Application.Context).StartActivity(intent);
        }
    }
}
