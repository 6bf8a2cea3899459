// Stand-in for android.app.Application: the process-wide application object and its context.
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        static Context context;

        /// <summary>The application context; the host sets it when it starts the app.</summary>
        public static Context Context
        {
            get { return context ?? (context = new Application()); }
            set { context = value; }
        }
    }
}
