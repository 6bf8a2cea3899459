/*
 * Hands SMS composition to whichever messaging app handles an sms: URI, prefilled with the
 * recipients and the message body, using the current activity's context when one is tracked and
 * the application context otherwise.
 */
using System;
using System.Collections.Generic;
using Android.Telephony;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Android.Presentation;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    public class SmsHelper : ISmsHelper
    {
        private readonly IActivityTracker _activityTracker;
        private readonly ApplicationContext _appContext;

        public SmsHelper(IActivityTracker activityTracker, ApplicationContext appContext)
        {
            _activityTracker = activityTracker;
            _appContext = appContext;
        }

        public void SendSms(
            IEnumerable<string> recipients, 
            string message,
            Action onSent)
        {
            var context = GetContext();

            // Recipients are joined with commas into one URI; for example, 123 and 456 give
            // sms:123,456.
            var intent = new global::Android.Content.Intent(
                global::Android.Content.Intent.ActionView,
                global::Android.Net.Uri.Parse($"sms:{string.Join(",", recipients)}"));
            intent.PutExtra("sms_body", message);

            // The activity is started only if some app can handle the intent; otherwise nothing is
            // opened.
            if (intent.ResolveActivity(context.PackageManager) != null)
            {
                context.StartActivity(intent);
            }

            // Called whether or not an app was found, so it marks the hand-off attempt, not
            // delivery of the message.
            onSent();
        }

        private global::Android.Content.Context GetContext()
        {
            var currentActivity = _activityTracker.CurrentActivity;
            return currentActivity != null && currentActivity.Context != null
                ? currentActivity.Context
                : _appContext.AppContext;
        }
    }
}
