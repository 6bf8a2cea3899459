/*
 * Uses an Android content provider as the process start hook. The static constructor captures the
 * application context and adjusts resource ids and WebView drawing. OnCreate builds the Autofac
 * container, prepares the database and user settings, and starts the startup and application
 * workflows, the time keeper, the web scheduler and the comms handler. It then registers the
 * broadcast receivers, activity lifecycle callbacks and notification channel. CorrectCultureInfo
 * and CorrectDateTimeFormatting rebuild the thread culture from the Android locale, once in
 * OnCreate and again on every LocaleChangedMessage. The root lifetime scope opened in OnCreate
 * owns the resolved services until Shutdown disposes the workflow and then the scope.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Autofac;
using Java.Util;
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Reminders;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.CustomAttributes;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Startup;
using Telvimex.Logging;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Webkit;
using TinyMessenger;
using SQLitePCL;
using Java.Text;
using Uri = Android.Net.Uri;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    using System.Globalization;

    [Register("telvimex.accuchekconnect.android.platform.ApplicationProvider")]
    public class ApplicationProvider : ContentProvider
    {
        #region Static members

        /// <summary>
        /// Set to Application.Context by the static constructor and replaced by the provider's own
        /// Context in OnCreate; receivers and lifecycle callbacks are registered on whichever value
        /// it holds then.
        /// </summary>
        private static Context ApplicationContext;

        /// <summary>
        /// Runs once per process before the type is first used, so the resource id update and the
        /// WebView setting are in place before OnCreate starts.
        /// </summary>
        static ApplicationProvider()
        {
#pragma warning disable CS0618 // Type or member is obsolete
            ApplicationContext = global::Android.App.Application.Context;
#pragma warning restore CS0618 // Type or member is obsolete
            Resource.UpdateIdValues();
#pragma warning restore CS0618 // Type or member is obsolete
            HandleWebViewCompatabilityIssue();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Opened from the shared container in OnCreate; every service resolved during startup
        /// comes from this scope, and Shutdown disposes it after the workflow.
        /// </summary>
        private ILifetimeScope _rootScope;
        private ApplicationWorkflow _appWorkflow;
        private ICommsHandler _commsHandler;
        private ITimeKeeper _timeKeeper;

        #endregion

        #region Overridden Methods

        public override void Shutdown()
        {
            // if this happens we are already done anyway
            base.Shutdown();

            // The workflow is disposed while the scope that created it is still alive; disposing
            // the scope first would dispose the workflow's dependencies before it.
            _appWorkflow.Dispose();
            _rootScope.Dispose();

            // Balances the RegisterContainerUser call made in OnCreate.
            AppContainer.UnregisterContainerUser();
        }

        public override bool OnCreate()
        {
            // Initializes the SQLite provider, which must happen before CreateTables and any other
            // database access below.
            Batteries_V2.Init();
            
            // Replaces the context captured by the static constructor with the one Android
            // assigned to this provider.
            ApplicationContext = Context;

            // Production
            EventTrackerWrapper.GetTracker(Context, "UA-00000000-0");

            // Runs before the container is built, so services created from here on see the
            // corrected thread culture.
            CorrectCultureInfo();

            AppContainer.Instance = new AppContainerBuilder(new ApplicationContext(Context)).CreateContainer();
            AppContainer.RegisterContainerUser();
            _rootScope = AppContainer.Instance.BeginLifetimeScope();

            var userSettings = _rootScope.Resolve<IUserSettings>();
            var databaseInitialize = _rootScope.Resolve<DatabaseInitialize>();
            databaseInitialize.CreateTables();
            userSettings.SelectInsulinsBasedOnRegionAvailability();

            userSettings.SetFirstLaunchedIfNotSet();

            // Resolve the RefreshFailureMonitor so that it can setup the subscriptions to the MessageHub
            _rootScope.Resolve<RefreshFailureMonitor>();

            // The startup workflow is not awaited, so OnCreate continues while it runs; a faulted
            // task is only logged and does not stop the remaining setup.
            _rootScope.Resolve<StartupWorkflow>().ExecuteAsync().ContinueWith(task => Logger.Log<ApplicationProvider>("Startup workflow encountered an error.", task.Exception), TaskContinuationOptions.OnlyOnFaulted);

            _timeKeeper = _rootScope.Resolve<ITimeKeeper>();
            _timeKeeper.Initialize(true);

            // Collects the types marked with MessageHubAttribute from this assembly and from the
            // assemblies of IApplicationMetadata and ViewModelBase, then resolves each from the
            // root scope so it is constructed during startup. The resolved instances are not kept
            // here, and a marked type that is not registered makes Resolve throw, which ends
            // OnCreate.
            GetType().Assembly.GetTypes()
                .Concat(typeof(IApplicationMetadata).Assembly.GetTypes())
                .Concat(typeof(ViewModelBase).Assembly.GetTypes())
                .Where(t => t.GetCustomAttribute<MessageHubAttribute>() != null)
                .ToList()
                .ForEach(hubType => _rootScope.Resolve(hubType));

            _appWorkflow = _rootScope.Resolve<ApplicationWorkflow>();
            _appWorkflow.Start();

            // Register for alarm reminders
            ApplicationContext.RegisterReceiver(_rootScope.Resolve<AlarmReceiver>(), AlarmReceiver.IntentFilter(Context));

            // Register for time changes
            ApplicationContext.RegisterReceiver(_rootScope.Resolve<TimeChangedReceiver>(), TimeChangedReceiver.IntentFilter);

            // Register for locale changes
            ApplicationContext.RegisterReceiver(_rootScope.Resolve<LocaleChangeReceiver>(), LocaleChangeReceiver.IntentFilter);
            // Completes the locale path: LocaleChangeReceiver publishes LocaleChangedMessage, and
            // this subscription rebuilds the culture of whichever thread the hub delivers the
            // message on.
            _rootScope.Resolve<ITinyMessengerHub>().Subscribe<LocaleChangedMessage>(_ => CorrectCultureInfo());

            _rootScope.Resolve<IWebScheduler>().Run();

            _commsHandler = _rootScope.Resolve<ICommsHandler>();
            _commsHandler.Init();

            (ApplicationContext as global::Android.App.Application)?.RegisterActivityLifecycleCallbacks(_rootScope.Resolve<ActivityLifecycleCallbacks>());

            // Creates the reminder channel that NotificationHelper posts to; on Android 8.0 and
            // later a notification on a channel that does not exist is not shown.
            NotificationHelper.CreateNotificationChannels(ApplicationContext);

            return true;
        }

        /// <summary>
        /// Builds a writable copy of a culture that matches the Android default locale and installs
        /// it as both the culture and the UI culture of the calling thread only; other threads keep
        /// their own culture.
        /// </summary>
        private static void CorrectCultureInfo()
        {
            CultureInfo ci;

            if (Locale.Default.Language == "ms")
            {
                // For Malay, the first culture whose two-letter name is ms is taken from all
                // cultures, and First throws if none exists.
                ci = CultureInfo.GetCultures(CultureTypes.AllCultures).First(c => c.TwoLetterISOLanguageName == "ms");
                // Only the Malay branch passes its culture to ResourceManagerHelper; other
                // languages leave resource lookup as it is here.
                ResourceManagerHelper.OverrideCultureInfo(ci);
            }
            else
            {
                // following line is required otherwise CurrentCulture="th-TH" would always return Gregorian 
                //http://stackoverflow.com/questions/14013582/why-cultureinfo-currentculture-does-not-give-me-the-right-culture-in-thailand
                if (Locale.Default.Language == "th")
                {
                    var test = new ThaiBuddhistCalendar();
                }

                if (Locale.Default.Language == "ar")
                {
                    // https://developer.xamarin.com/api/namespace/System.Globalization/
                    var test = new UmAlQuraCalendar();
                }

                // Creates a specific culture from the current name, so a neutral name such as en
                // yields its default regional culture.
                ci = CultureInfo.CreateSpecificCulture(CultureInfo.CurrentCulture.Name);

            }
            // Clone returns a writable copy, so the formatting changes below do not touch the
            // cached or read-only original.
            ci = ci.Clone() as CultureInfo;

            CorrectDateTimeFormatting(ci.DateTimeFormat);

            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Copies the AM/PM markers, weekday names and month names from Java's DateFormatSymbols
        /// for the default locale into the given .NET format info, so formatted dates use the names
        /// Android shows.
        /// </summary>
        private static void CorrectDateTimeFormatting(DateTimeFormatInfo dateTimeFormatInfo)
        {

            var dfs = new DateFormatSymbols(Locale.Default);

            // Override AM and PM markers
            var amPmStrings = dfs.GetAmPmStrings();

            // The markers are applied only as a pair; an array of any other length leaves the .NET
            // designators unchanged.
            if (amPmStrings.Length == 2)
            {
                dateTimeFormatInfo.AMDesignator = amPmStrings[0];
                dateTimeFormatInfo.PMDesignator = amPmStrings[1];
            }

            // https://developer.android.com/reference/java/text/DateFormatSymbols.html#getWeekdays()
            // The format of Java is 
            // ShortWeekdays: SUN MON TUE WED THU FRI SAT [CAL_DAY_OF_WEEK < 10]
            // e.g. Monday is recorded with the index [2]
            var shortWeekDaysArray = dfs.GetShortWeekdays();
            var weekDaysArray = dfs.GetWeekdays();

            // The format of Dot.Net
            // ShortWeekdays: SUN MON TUE WED THU FRI SAT [DayOfWeek.Sunday to DayOfWeek.Saturday = (Int)0 to (Int)6]
            // e.g. Monday is recorded with the index [1]
            dateTimeFormatInfo.DayNames = weekDaysArray.Skip(1).ToArray();
            // Skip(1) drops Java's unused first slot in both arrays, leaving seven names that
            // start with Sunday, the length and order these .NET properties take.
            dateTimeFormatInfo.AbbreviatedDayNames = shortWeekDaysArray.Skip(1).ToArray();

            // https://developer.android.com/reference/java/text/DateFormatSymbols.html#getMonths()
            // The format of Java is 
            // e.g. January is recorded with the index [0]
            var shortMonthNames = dfs.GetShortMonths();
            var monthNames = dfs.GetMonths();

            // The format of Dot.Net is
            // e.g. January is recorded with the index [1]
            dateTimeFormatInfo.AbbreviatedMonthNames = shortMonthNames.PadTo(13, string.Empty).ToArray();
            // The month arrays are padded with empty strings to thirteen entries, the length .NET
            // month name arrays require, and the genitive array is a separate copy of the padded
            // names.
            dateTimeFormatInfo.AbbreviatedMonthGenitiveNames = dateTimeFormatInfo.AbbreviatedMonthNames.ToArray();

            dateTimeFormatInfo.MonthNames = monthNames.PadTo(13, string.Empty).ToArray();
            // Genitive month names are the same strings as the plain names, so languages with
            // distinct genitive forms show the plain form here.
            dateTimeFormatInfo.MonthGenitiveNames = dateTimeFormatInfo.MonthNames.ToArray();
        }

        /// <summary>
        /// Turns on whole-document drawing for every WebView in the process, but only above API
        /// level 19.
        /// </summary>
        private static void HandleWebViewCompatabilityIssue()
        {
            // WebView.EnableSlowWholeDocumentDraw() is not available on older API levels.
            // The app will crash otherwise.
            // See https://developer.xamarin.com/api/member/Android.Webkit.WebView.EnableSlowWholeDocumentDraw/ .
            if ((int)Build.VERSION.SdkInt > 19)
            {
                WebView.EnableSlowWholeDocumentDraw();
            }
        }
        #endregion

        public override string GetType(Uri uri)
        {
            throw new NotImplementedException();
        }

        public override ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs,
            string sortOrder)
        {
            throw new NotImplementedException();
        }

        public override int Delete(Uri uri, string selection, string[] selectionArgs)
        {
            throw new NotImplementedException();
        }

        public override Uri Insert(Uri uri, ContentValues values)
        {
            throw new NotImplementedException();
        }

        public override int Update(Uri uri, ContentValues values, string selection, string[] selectionArgs)
        {
            throw new NotImplementedException();
        }
    }
}
