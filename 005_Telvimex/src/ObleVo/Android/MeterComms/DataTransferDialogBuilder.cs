/*
 * Carries out the Android UI effects of meter data transfer: alerts for HI and LO readings, system
 * notifications that open an activity when tapped, and a bolus-advice run when the app is in the
 * foreground. Notifications go through NotificationHelper with the application context, and the
 * two that open an activity share one PendingIntent builder.
 */
using Telvimex.ObleVo.Localization.App;
using System;
using Android.App;
using Android.Content;
using Telvimex.ObleVo.Android.Platform;
using Telvimex.ObleVo.Android.Presentation.Main;
using Telvimex.ObleVo.Android.Presentation.Settings;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Application;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Android.Presentation.Settings;

namespace Telvimex.ObleVo.Android.MeterComms
{
    public class DataTransferDialogBuilder : IDataTransferDialogBuilder
    {
        private readonly IDialogBuilder _dialogBuilder;
        private readonly Context _context;
        private readonly IApplicationState _applicationState;
        private readonly GetBolusAdviceCommand _getBolusAdviceCommand;
        private readonly IMainDispatcher _dispatcher;


        public DataTransferDialogBuilder(
            ApplicationContext appContext,
            IDialogBuilder dialogBuilder,
            IApplicationState applicationState,
            GetBolusAdviceCommand getBolusAdviceCommand,
            IMainDispatcher dispatcher)
        {
            _context = appContext.AppContext;
            _dialogBuilder = dialogBuilder;
            _applicationState = applicationState;
            _getBolusAdviceCommand = getBolusAdviceCommand;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Moves to the main dispatcher and runs the bolus advice command, with isNotified false,
        /// only if the application is active at that moment; otherwise nothing happens.
        /// </summary>
        public void SendToHypoScreen(LogBookEntry entry)
        {
            _dispatcher.Invoke(() =>
            {
                if (IsAppInForeground())
                {
                    _getBolusAdviceCommand.Execute(isNotified: false);
                }
            });
        }

        private bool IsAppInForeground()
        {
            return _applicationState.IsApplicationActive;
        }

        /// <summary>
        /// Tapping the notification opens HomeActivity. This method and
        /// ScheduleUnitsMismatchNotification pass the same notification id, 6328234.
        /// </summary>
        public void BuildNotification(string contentText, int logbookEntryId)
        {
            Intent intent = new Intent(_context, typeof(HomeActivity));
            NotificationHelper.SendNotification(
                _context,
                6328234,
                contentText,
                smallIcon: Resource.Drawable.ic_notification_blood_drop,
                when: DateTimeWrapper.Now,
                pendingIntent: BuildPendingIntent(intent));
        }

        /// <summary>
        /// Picks the HI or LO pair of title and message; both alerts have a single OK button.
        /// </summary>
        public void LaunchHiLoDialog(bool isHi)
        {
            var title = isHi ? AppResources.HiTitle : AppResources.LoTitle;
            var message = isHi ? AppResources.HiMessage : AppResources.LoMessage;
            _dialogBuilder.ShowAlert(title, message, AppResources.OkButton);
        }
        
        /// <summary>
        /// Uses its own id, 123123, separate from the id the transfer notifications share.
        /// </summary>
        public void NotifyHistoryReset()
        {
            NotificationHelper.SendNotification(
                _context,
                123123,
                AppResources.BolusCalcResetMessage,
                AppResources.BolusCalcResetTitle,
                Resource.Drawable.ic_notification_blood_drop,
                NotificationDefaults.All,
                false,
                true,
                AppResources.BolusCalcResetTitle);
        }

        /// <summary>
        /// Built like BuildNotification, but tapping opens UnitsActivity.
        /// </summary>
        public void ScheduleUnitsMismatchNotification(string notificationMessage)
        {
            Intent intent = new Intent(_context, typeof(UnitsActivity));
            NotificationHelper.SendNotification(
                _context,
                6328234,
                notificationMessage,
                smallIcon: Resource.Drawable.ic_notification_blood_drop,
                when: DateTimeWrapper.Now,
                pendingIntent: BuildPendingIntent(intent));
        }

        /// <summary>
        /// ClearTop closes any activities stacked above an existing instance of the target. Request
        /// code 1 with CancelCurrent cancels an earlier matching pending intent and replaces it, so
        /// an old notification cannot fire a stale intent. A mutability flag must be given
        /// explicitly from Android 12 on.
        /// </summary>
        private PendingIntent BuildPendingIntent(Intent intent)
        {
            intent.AddFlags(ActivityFlags.ClearTop);
            return PendingIntent.GetActivity(
                _context,
                1,
                intent,
                PendingIntentFlags.CancelCurrent | PendingIntentFlags.Mutable);
        }
    }
}
