using Android.Content;

namespace Telvimex.AccuChekConnect.Android
{
    /// <summary>
    /// The application's own context, wrapped so the container hands it to the platform services
    /// apart from the activity contexts.
    /// </summary>
    public class ApplicationContext
    {
        public ApplicationContext(Context appContext)
        {
            AppContext = appContext;
        }

        public Context AppContext { get; }
    }
}
