using System;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.Logging;
using Telvimex.PclSupport;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Application.Background
{
    /// <summary>
    /// Gets the network time in the background and publishes it with the phone's elapsed time at
    /// the moment it arrived, so the time keeper can take it as a time source. A request already
    /// under way is not started again; no answer publishes nothing.
    /// </summary>
    public class NistTimeReceiver : INistTimeReceiver
    {
        private readonly ISntpClient _sntpClient;
        private readonly ITinyMessengerHub _messageHub;
        private readonly object _lock = new object();
        private Task _pending;

        public NistTimeReceiver(ISntpClient sntpClient, ITinyMessengerHub messageHub)
        {
            _sntpClient = sntpClient;
            _messageHub = messageHub;
        }

        public void GetAndUpdateTime()
        {
            lock (_lock)
            {
                if (_pending != null && !_pending.IsCompleted)
                {
                    return;
                }
                _pending = Task.Run(RequestAndPublishAsync);
            }
        }

        private async Task RequestAndPublishAsync()
        {
            try
            {
                var networkTime = await _sntpClient.RequestTimeAsync().ConfigureAwait(false);
                if (!networkTime.HasValue)
                {
                    Logger.Log<NistTimeReceiver>("No network time received");
                    return;
                }
                var reference = new GmtTimeReference(networkTime.Value.ToUnixTimeMilliseconds(), SystemTime.EllapsedTime());
                _messageHub.Publish(new NistTimeUpdatedMessage(this, reference));
            }
            catch (Exception e)
            {
                Logger.Log<NistTimeReceiver>("Network time request failed: " + e.Message);
            }
        }
    }
}
