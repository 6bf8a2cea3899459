/*
 * Sends analytics events and screen views through a Google Analytics tracker and reports unhandled
 * .NET and Java exceptions through the same tracker. The tracker, its id and the exception handler
 * registration are static, so every instance and the static GetTracker call made at startup share
 * one tracker. Changing the analytics id in user settings rebinds it: GetTracker disposes the old
 * tracker, creates a new one and reinstalls the exception handlers for it.
 */
using System;
using Java.Lang;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Tracker = Android.Gms.Analytics.Tracker;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    public class EventTrackerWrapper : IEventTracker
    {
        #region Private Members

        private readonly IUserSettings _userSettings;

        /// <summary>
        /// Captured in the static constructor before any replacement, so restoring returns to the
        /// handler that was set before this type installed its reporter.
        /// </summary>
        private static readonly Thread.IUncaughtExceptionHandler DefaultUnhandledHandler;
        private static Tracker _tracker;
        private static string _trackerId;
        private static IDisposable _unhandledHandler;

        #endregion

        #region Static Constructor

        static EventTrackerWrapper()
        {
            // A no-op registration lets the first InitializeUnhandledExceptionHandler call dispose
            // the previous registration without a null check.
            _unhandledHandler = Disposable.Create(() => { /* do nothing */ });
            DefaultUnhandledHandler = Thread.DefaultUncaughtExceptionHandler;
        }

        #endregion

        #region Constructor

        public EventTrackerWrapper(
            IUserSettings userSettings, 
            global::Android.Content.Context context, 
            Binder binder)
        {
            _userSettings = userSettings;
            // Assigns the shared static tracker; if the id matches the current one, GetTracker
            // returns the existing tracker unchanged.
            _tracker = GetTracker(context, userSettings.GoogleAnalyticsAndroid);

            // Each later change of GoogleAnalyticsAndroid swaps the shared tracker for all
            // instances.
            binder.OneWayBind(
                userSettings,
                propertyExpression: s => s.GoogleAnalyticsAndroid, 
                callback: trackerId => _tracker = GetTracker(context, trackerId));
        }

        #endregion

        #region IEventTracker Members

        public void TrackEvent(string category, string action, string label = "", int value = 1)
        {
            // Events and views are sent only while analytics are enabled; the crash handlers
            // installed by GetTracker do not check this setting.
            if (_userSettings.AnalyticsEnabled)
            {
                _tracker.Send(new global::Android.Gms.Analytics.HitBuilders.EventBuilder()
                    .SetCategory(category)
                    .SetAction(action)
                    .SetLabel(label)
                    .SetValue(value)
                    .Build());
            }
        }

        public void TrackView(string screenName)
        {
            if (_userSettings.AnalyticsEnabled)
            {
                _tracker.SetScreenName(screenName);
                _tracker.Send(new global::Android.Gms.Analytics.HitBuilders.ScreenViewBuilder().Build());
            }
        }

        #endregion

        #region Static Public Methods

        /// <summary>
        /// Caches by id: the same id returns the current tracker, while a new id disposes the old
        /// tracker and creates one from the GoogleAnalytics instance for the context.
        /// </summary>
        public static Tracker GetTracker(global::Android.Content.Context context, string trackerId)
        {
            if (_trackerId == trackerId)
            {
                return _tracker;
            }

            _tracker?.Dispose();

            _trackerId = trackerId;
            _tracker = global::Android.Gms.Analytics.GoogleAnalytics.GetInstance(context).NewTracker(trackerId);
            // Reinstalls the exception handlers so that crash reports go to the new tracker.
            _unhandledHandler = InitializeUnhandledExceptionHandler(context);

            return _tracker;
        }

        #endregion

        #region Private Methods

        private static IDisposable InitializeUnhandledExceptionHandler(global::Android.Content.Context context)
        {
            // Removes the previous handlers first, so only one AppDomain handler and one Java
            // reporter from this type are active at a time.
            _unhandledHandler.Dispose();

            var handler = new UnhandledExceptionEventHandler((_, e) =>
            {
                // Reads the static tracker at the moment an exception occurs, so the report goes
                // to whichever tracker is current then.
                _tracker.Send(new global::Android.Gms.Analytics.HitBuilders.ExceptionBuilder()
                    .SetDescription(e.ExceptionObject.ToString())
                    .SetFatal(e.IsTerminating)
                    .Build());
            });

            AppDomain.CurrentDomain.UnhandledException += handler;
            // The Java reporter chains to the original default handler captured by the static
            // constructor.
            Thread.DefaultUncaughtExceptionHandler = new global::Android.Gms.Analytics.ExceptionReporter(
                _tracker, DefaultUnhandledHandler, context);

            // Disposing this undoes both registrations.
            return Disposable.Create(() =>
            {
                AppDomain.CurrentDomain.UnhandledException -= handler;
                Thread.DefaultUncaughtExceptionHandler = DefaultUnhandledHandler;
            });
        }

        #endregion
    }
}
