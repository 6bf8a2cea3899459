/*
 * Runs web uploads on a background loop that wakes every 15 minutes, or sooner on demand. Each
 * pass asks the current upload agent to refresh credentials and, only if that succeeds, processes
 * the record queue and checks structured tests. A new-record message, or a SendAllDataToWeb call
 * that queues data, cancels the shared token source and cuts the wait short. The loop then
 * replaces the source and starts the next pass at once.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Telvimex.AccuChekConnect.Core.Persistence;
    using TinyMessenger;

    public class WebScheduler : IWebScheduler
    {
        private readonly WebStructuredTestsScheduler _webStructuredTestsScheduler;
        private readonly IDisposable _webRecordAddedSubscription;
        private readonly WebUploadAgentManager _webUploadAgentManager;
        private CancellationTokenSource _cancelTokenSource;

        public WebScheduler(WebStructuredTestsScheduler webStructuredTestsScheduler, ITinyMessengerHub messenger, WebUploadAgentManager webUploadAgentManager)
        {
            _webStructuredTestsScheduler = webStructuredTestsScheduler;
            _webUploadAgentManager = webUploadAgentManager;
            _webRecordAddedSubscription = messenger.Subscribe<WebRecordAddedMessage>(WebRecordAddedAction);
            _cancelTokenSource = new CancellationTokenSource();
        }

        public void Run()
        {
            Task.Factory.StartNew(async () =>
            {
                // The loop has no exit condition.
                while (true)
                {
                    if (_webUploadAgentManager.CurrentUploadAgent.TryRefreshCredentials())
                    {
                        _webUploadAgentManager.CurrentUploadAgent.ManageWebRecordQueue();
                        _webStructuredTestsScheduler.CheckForStructuredTestsToBeSent();
                    }

                    try
                    {
                        await Task.Delay(TimeSpan.FromMinutes(15), _cancelTokenSource.Token).ConfigureAwait(false);
                    }
                    catch (TaskCanceledException)
                    {
                        // A canceled token source cannot be reset, so a fresh one is made for the
                        // next wait. If RunNow fires during a pass, the next Delay is canceled at
                        // once and another pass follows immediately.
                        _cancelTokenSource = new CancellationTokenSource();
                    }
                }
            }, TaskCreationOptions.LongRunning);

        }

        public bool QueueIsEmpty()
        {
            return _webUploadAgentManager.CurrentUploadAgent.QueueIsEmpty();
        }

        public void SendAllDataToWeb(Action<bool> doneCallbackAction)
        {
            // The callback goes to the agent, and the loop is woken only when the agent reports
            // newly queued data.
            var newDataQueued = _webUploadAgentManager.CurrentUploadAgent.SendAllDataToWeb(doneCallbackAction);

            if (newDataQueued)
                RunNow();
        }

        public void SendAllDataToWeb()
        {
            SendAllDataToWeb(null);
        }

        private void RunNow()
        {
            _cancelTokenSource.Cancel();
        }

        public void Dispose()
        {
            _webRecordAddedSubscription.Dispose();
        }

        private void WebRecordAddedAction(WebRecordAddedMessage obj)
        {
            RunNow();
        }
    }
}
