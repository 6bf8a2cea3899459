// Stand-in for android.content.ContextWrapper: a context that can be attached to a base context.
namespace Android.Content
{
    public class ContextWrapper : Context
    {
        Context baseContext;

        public ContextWrapper()
        {
        }

        public ContextWrapper(Context baseContext)
        {
            this.baseContext = baseContext;
        }

        public Context BaseContext
        {
            get { return baseContext; }
        }

        /// <summary>Host hook: gives the wrapper its base context (the application's).</summary>
        protected internal virtual void AttachBaseContext(Context context)
        {
            baseContext = context;
        }
    }
}
