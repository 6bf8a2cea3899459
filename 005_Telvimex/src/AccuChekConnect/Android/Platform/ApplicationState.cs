using Telvimex.AccuChekConnect.Core.Application;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    /// <summary>
    /// The app is active while one of its activities is resumed.
    /// </summary>
    public class ApplicationState : IApplicationState
    {
        private readonly ActivityLifecycleCallbacks _lifecycle;

        public ApplicationState(ActivityLifecycleCallbacks lifecycle)
        {
            _lifecycle = lifecycle;
        }

        public bool IsApplicationActive
        {
            get { return _lifecycle.IsVisible; }
        }
    }
}
