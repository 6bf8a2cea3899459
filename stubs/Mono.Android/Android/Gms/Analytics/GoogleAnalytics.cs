// Stand-in for com.google.android.gms.analytics: an analytics service is not rebuilt; trackers keep the
// hits the app sends (in memory, for the host to read) and send nothing anywhere.
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Analytics
{
    public sealed class GoogleAnalytics : Java.Lang.Object
    {
        static readonly GoogleAnalytics instance = new GoogleAnalytics();

        public static GoogleAnalytics GetInstance(Context context)
        {
            return instance;
        }

        public Tracker NewTracker(string trackingId)
        {
            return new Tracker(trackingId);
        }
    }

    public sealed class Tracker : Java.Lang.Object
    {
        readonly List<IDictionary<string, string>> hits = new List<IDictionary<string, string>>();
        string screenName;

        internal Tracker(string trackingId)
        {
            TrackingId = trackingId;
        }

        public string TrackingId { get; }

        public void SetScreenName(string screenName)
        {
            this.screenName = screenName;
        }

        /// <summary>Keeps the hit, with the tracker's id and current screen name, as the service would receive it.</summary>
        public void Send(IDictionary<string, string> parameters)
        {
            var hit = new Dictionary<string, string>(parameters) { ["&tid"] = TrackingId };
            if (screenName != null)
            {
                hit["&cd"] = screenName;
            }
            lock (hits)
            {
                hits.Add(hit);
            }
        }

        /// <summary>Host hook: the hits sent so far.</summary>
        public IList<IDictionary<string, string>> SentHits
        {
            get { lock (hits) { return hits.ToArray(); } }
        }
    }

    public sealed class HitBuilders
    {
        public class HitBuilder : Java.Lang.Object
        {
            protected readonly Dictionary<string, string> Values = new Dictionary<string, string>();

            public IDictionary<string, string> Build()
            {
                return new Dictionary<string, string>(Values);
            }
        }

        public sealed class EventBuilder : HitBuilder
        {
            public EventBuilder()
            {
                Values["&t"] = "event";
            }

            public EventBuilder SetCategory(string category) { Values["&ec"] = category; return this; }
            public EventBuilder SetAction(string action) { Values["&ea"] = action; return this; }
            public EventBuilder SetLabel(string label) { Values["&el"] = label; return this; }
            public EventBuilder SetValue(long value) { Values["&ev"] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); return this; }
        }

        public sealed class ScreenViewBuilder : HitBuilder
        {
            public ScreenViewBuilder()
            {
                Values["&t"] = "screenview";
            }
        }

        public sealed class ExceptionBuilder : HitBuilder
        {
            public ExceptionBuilder()
            {
                Values["&t"] = "exception";
            }

            public ExceptionBuilder SetDescription(string description) { Values["&exd"] = description; return this; }
            public ExceptionBuilder SetFatal(bool fatal) { Values["&exf"] = fatal ? "1" : "0"; return this; }
        }
    }

    /// <summary>A thread's crash handler that sends the crash to the tracker, then hands it on to the handler before it.</summary>
    public sealed class ExceptionReporter : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
    {
        readonly Tracker tracker;
        readonly Java.Lang.Thread.IUncaughtExceptionHandler previous;

        public ExceptionReporter(Tracker tracker, Java.Lang.Thread.IUncaughtExceptionHandler originalHandler, Context context)
        {
            this.tracker = tracker;
            previous = originalHandler;
        }

        public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable e)
        {
            tracker.Send(new HitBuilders.ExceptionBuilder().SetDescription(e.ToString()).SetFatal(true).Build());
            previous?.UncaughtException(t, e);
        }
    }
}
