// Stand-in for android.content.ContentProvider: the host creates the app's providers first, at process
// start, and attaches each to the application context (AttachInfo), which runs its OnCreate.
using Android.Database;

namespace Android.Content
{
    public abstract class ContentProvider : Java.Lang.Object
    {
        public Context Context { get; private set; }

        /// <summary>Host hook: gives the provider its context and runs OnCreate, as Android does at process start.</summary>
        public void AttachInfo(Context context)
        {
            if (Context != null)
            {
                return;
            }
            Context = context;
            OnCreate();
        }

        public abstract bool OnCreate();

        public abstract string GetType(Android.Net.Uri uri);

        public abstract ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);

        public abstract Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values);

        public abstract int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs);

        public abstract int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);

        /// <summary>Called by the host (on Android, only by tests) to let the provider let go of what it holds.</summary>
        public virtual void Shutdown()
        {
        }
    }
}
