/*
 * Menu item that sends queued data to the web account. On selection it records an analytics event
 * and, when no web association exists, opens the online account screen instead. Otherwise it
 * reports success at once if the upload queue is empty, or shows a start toast and sends all data.
 * In both cases the outcome is shown through DoneCallbackAction.
 */
namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using Core;
    using Core.Navigation;
    using Core.Utilities.Analytics;
    using Core.Web;
    using Localization.App;

    public class PushRecordsMenuItemViewModel : MenuItemViewModel
    {
        private readonly IHomeNavigator _navigator;
        private readonly IEventTracker _eventTracker;
        private readonly IWebAssociationManager _associationManager;
        private readonly IWebScheduler _webScheduler;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IMainDispatcher _dispatcher;

        public PushRecordsMenuItemViewModel(
            IHomeNavigator navigator,
            IEventTracker eventTracker,
            IWebAssociationManager associationManager,
            IWebScheduler webScheduler,
            IDialogBuilder dialogBuilder,
            IMainDispatcher dispatcher)
            : base(AppResources.PushRecordsToBalticActionTitle, MenuItem.PushToWeb)
        {
            _navigator = navigator;
            _eventTracker = eventTracker;
            _associationManager = associationManager;
            _webScheduler = webScheduler;
            _dialogBuilder = dialogBuilder;
            _dispatcher = dispatcher;
        }

        protected override void ItemSelected()
        {
            _eventTracker.TrackEvent("ui", "uiMenuActionbar", "menuSyncWithWebClick", 1);

            if (_associationManager.HasAssociation)
            {
                if (_webScheduler.QueueIsEmpty())
                {
                    // An empty queue counts as a successful upload without calling
                    // SendAllDataToWeb, so the user still sees the success alert.
                    DoneCallbackAction(true);
                }
                else
                {
                    _dialogBuilder.ShowToast(AppResources.UploadStartMessage);
                    // The scheduler reports completion through the callback with a success flag.
                    _webScheduler.SendAllDataToWeb(DoneCallbackAction);
                }
            }
            else
            {
                _navigator.ShowOnlineAccount();
            }
        }

        private void DoneCallbackAction(bool success)
        {
            // The alert is always shown through the main dispatcher, whichever thread invokes the
            // callback; the title is empty and only the message depends on success.
            _dispatcher.Invoke(() =>
            {
                var message = success ? AppResources.UploadSuccessMessage : AppResources.UploadFailureMessage;
                _dialogBuilder.ShowAlert(string.Empty, message, AppResources.OkButton);
            });
        }
    }
}
