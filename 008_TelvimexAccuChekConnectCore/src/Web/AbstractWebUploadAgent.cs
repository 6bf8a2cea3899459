/*
 * Drains a persistent queue of web records, sending each through a subclass's SendWebRecord while
 * an association with credentials exists and the network monitor reports a connection.
 * ManageWebRecordQueue decides from each response whether a record is dropped, kept for a later
 * run or saved back, and stops early on expired auth, a save-back or an exception.
 * SendAllDataToWeb only stores a completion callback and checks connectivity. The callback is
 * fired later by ManageWebRecordQueue when a send leaves the queue empty, so the two are meant to
 * be used together.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.Logging;
using System;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public abstract class AbstractWebUploadAgent : IWebUploadAgent
    {
        private readonly WebRecordRepository _webRepo;
        private readonly INetworkMonitor _networkMonitor;
        private readonly IWebAssociationManager _webAssociationManager;

        public AbstractWebUploadAgent(IWebAssociationManager webAssociationManager, WebRecordRepository webRepo,
            INetworkMonitor networkMonitor)
        {
            _webRepo = webRepo;
            _networkMonitor = networkMonitor;
            _webAssociationManager = webAssociationManager;
        }

        /// <summary>
        /// Read from the association manager on every access, so a refreshed association is seen on
        /// the next loop iteration without rebuilding the agent.
        /// </summary>
        protected AssociationInfo Credentials => _webAssociationManager.Association;
#pragma warning disable 1591 // No doc for the property.
        public Action<bool> DoneCallback { get; set; }
#pragma warning restore 1591 // No doc for the property.

#pragma warning disable 1591 // No doc for the method.
        public void ManageWebRecordQueue()
#pragma warning restore 1591 // No doc for the method.
        {
            // Both conditions are re-checked before each record, so losing the network or the
            // association partway through ends the loop and leaves the rest of the queue
            // untouched.
            while (!QueueIsEmpty() && CanSendWebRecords())
            {
                WebRecord nextWebRecord = null;
                try
                {
                    Logger.Log<WebScheduler>("Starting to attempt to send records to the web.");
                    nextWebRecord = _webRepo.GetNext();
                    var webResponse = SendWebRecord(nextWebRecord);
                    if (webResponse.Response == SendDataToWebResponse.WebResponse.Success)
                    {
                        Logger.Log<WebScheduler>("Data sent to web successfully");
                        _webRepo.Delete(nextWebRecord);
                    }
                    else if (webResponse.Response == SendDataToWebResponse.WebResponse.Failure)
                    {
                        Logger.Log<WebScheduler>("Something is wrong with the data.");
                        _webRepo.Delete(nextWebRecord);
                    }
                    else if (webResponse.Response == SendDataToWebResponse.WebResponse.AuthExpired)
                    {
                        //reloaded auth settings payload, so we can try again
                        break;
                    }
                    else
                    {
                        // For any other response the record is deleted and saved again so it stays
                        // in the repository, and the loop stops instead of retrying it at once.
                        _webRepo.Delete(nextWebRecord);
                        _webRepo.Save(nextWebRecord);
                        break;
                    }

                    // Fires only after a successful or failed send that empties the queue.
                    // Clearing the callback makes it one-shot, so later runs do not report again.
                    if (DoneCallback != null && QueueIsEmpty())
                    {
                        DoneCallback(true);
                        DoneCallback = null;
                        //This should be the end of the manual sync, so we can unsubscribe as the last step
                    }
                }
                catch (Exception e)
                {
                    // Any exception thrown in the try block, including one from GetNext or
                    // SendWebRecord, drops the current record and ends this run.
                    Logger.Log<WebScheduler>("Uncaught exception. Removing WebRecord from the Queue", e);
                    _webRepo.Delete(nextWebRecord);
                    break;
                }
            }
        }

#pragma warning disable 1591 // No doc for the method.
        public bool QueueIsEmpty()
#pragma warning restore 1591 // No doc for the method.
        {
            return _webRepo.IsEmpty();
        }

#pragma warning disable 1591 // No doc for the method.
        public bool SendAllDataToWeb(Action<bool> doneCallbackAction)
#pragma warning restore 1591 // No doc for the method.
        {
            DoneCallback = doneCallbackAction;
            // Reports failure at once only when an association exists and there is no network.
            // Otherwise it returns true and leaves the callback pending for ManageWebRecordQueue.
            if (_webAssociationManager.HasAssociation && _networkMonitor.GetStatus() == NetworkStatus.None)
            {
                doneCallbackAction?.Invoke(false);
                return false;
            }
            return true;
        }

#pragma warning disable 1591 // No doc for the method.
        protected bool CanSendWebRecords()
#pragma warning restore 1591 // No doc for the method.
        {
            return !(Credentials == null ||
                     Credentials.Equals(AssociationInfo.None) ||
                     _networkMonitor.GetStatus() == NetworkStatus.None);
        }

        protected abstract SendDataToWebResponse SendWebRecord(WebRecord webRecord);

#pragma warning disable 1591 // No doc for the method.
        public abstract bool TryRefreshCredentials();
#pragma warning restore 1591 // No doc for the method.
    }
}
