/*
 * Routes two structured-test messages from the TinyMessenger hub to navigation dialogs, and
 * declares those messages plus two notification messages that carry no data. The hub subscribes
 * when it is constructed and keeps the subscription tokens so Dispose can unsubscribe them. An
 * extend request carries only a day id, which is resolved through the day repository on delivery
 * before the dialog opens.
 */
using System;
using Telvimex.AccuChekConnect.Core.CustomAttributes;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    [MessageHub]
    public class StructuredTestMessageHub: IDisposable
    {
        private readonly IApplicationNavigator _applicationNavigator;
        private readonly IDayRepository _dayRepository;
        private readonly IDisposable _threeDayExtendSubscription;
        private readonly IDisposable _cancelOrDeferTipSubscription;

        public StructuredTestMessageHub(ITinyMessengerHub messenger, IApplicationNavigator navigator, IDayRepository dayRepository)
        {
            _applicationNavigator = navigator;
            _dayRepository = dayRepository;

            _threeDayExtendSubscription = messenger.Subscribe<ShowThreeDayExtendMessage>(ThreeDayExtendAction);
            _cancelOrDeferTipSubscription = messenger.Subscribe<ShowCancelTipOrDeferThreeDayMessage>(CancelOrDeferTipAction);
        }

        public void Dispose()
        {
            _threeDayExtendSubscription.Dispose();
            _cancelOrDeferTipSubscription.Dispose();
        }

        private void ThreeDayExtendAction(ShowThreeDayExtendMessage message)
        {
            // The day is fetched when the message is handled, so the dialog gets the stored state
            // at that moment, not a copy taken by the sender.
            _applicationNavigator.ShowThreeDayExtendDialog(_dayRepository.GetDay(message.DayId));
        }

        private void CancelOrDeferTipAction(ShowCancelTipOrDeferThreeDayMessage message)
        {
            _applicationNavigator.ShowCancelTipOrDeferThreeday();
        }
    }

    public class ShowThreeDayExtendMessage : TinyMessageBase
    {
        public int DayId { get; private set; }

        /// <summary>
        /// The fixed string is passed as the message sender; the handler reads only DayId.
        /// </summary>
        public ShowThreeDayExtendMessage(Int32 dayId) : base("unnecessary")
        {
            DayId = dayId;
        }
    }

    public class ShowCancelTipOrDeferThreeDayMessage : TinyMessageBase
    {
        public ShowCancelTipOrDeferThreeDayMessage() : base("unnecessary")
        {
        }
    }

    /// <summary>
    /// Carries no data; only its type signals the event to subscribers.
    /// </summary>
    public class DialogDismissedMessage : TinyMessageBase
    {
        public DialogDismissedMessage() : base("unnecessary")
        {
        }
    }

    public class PresentingCriticalDialogMessage : TinyMessageBase
    {
        public PresentingCriticalDialogMessage() : base("unnecessary")
        {
        }
    }
}
