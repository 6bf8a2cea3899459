/*
 * Sends one logbook entry to the web server as a new, updated or deleted record, with the
 * operation chosen per call. ExecuteTaskAsync stores the action, then runs the overridden
 * PushToWeb, which picks the matching server call and stores its result in Response. The inherited
 * PerformPostExec then turns that result into the returned status. The SendCommandCall event is
 * not used by this class.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Tasks
{
    using System.Threading.Tasks;
    using static DomainModel.WebRecord;
    using Api;
    using LogbookEntry;
    using Telvimex.Logging;
 
    public class SendLogBookEntryTask :
        SendDataToWebTask<LogBookEntryWebItem>
    {
        /// <summary>
        /// Must be set before PushToWeb runs, because PushToWeb reads it to choose the server call.
        /// </summary>
        protected OperationType Action { get; set; }

        public SendLogBookEntryTask
            (
                IConnectWebServer webServer,
                AssociationInfo creds,
                IDeviceIdentification device,
                LogBookEntryWebItem entry
            ) :base(webServer, creds, device, entry, EntryType.LogBookEntry.ToString(), entry.GetUuid())
        {
        }

        public async Task<SendDataToWebResponse> ExecuteTaskAsync(OperationType action)
        {
            // The action is stored first because PushToWeb takes no parameters and reads Action.
            // The boolean result of PushToWeb is ignored; the returned status comes only from
            // Response.
            Action = action;
            await PushToWeb().ConfigureAwait(false);
            return PerformPostExec();
        }

        private Task<RequestResult> SendNewLogBookEntry(LogBookEntryWebItem logbookEntry)
        {
            
            return WebServer.SendLogbookEntry(Credentials.ServerCredentials, OriginDevice, logbookEntry, GetPatientInformation());
        }

        private Task<RequestResult> SendUpdatedLogBookEntry(LogBookEntryWebItem logbookEntry)
        {
            return WebServer.UpdateLogbookEntry(Credentials.ServerCredentials, OriginDevice, logbookEntry, GetPatientInformation());
        }

        private Task<RequestResult> SendDeleteLogBookEntry(LogBookEntryWebItem logbookEntry)
        {
            // A delete sends only the entry's uuid, not the whole item.
            return WebServer.DeleteLogbookEntry(Credentials.ServerCredentials, OriginDevice, logbookEntry.GetUuid(), GetPatientInformation());
        }

         protected override async Task<bool> PushToWeb()
        {
            if (Credentials != null && OriginDevice != null)
            {
                try
                {
                    // There is no default branch, so any other action sends nothing, leaves
                    // Response unchanged and still returns true.
                    switch (Action)
                    {
                        case OperationType.New:
                            Response = await SendNewLogBookEntry(DataToSend);
                            break;
                        case OperationType.Update:
                            Response = await SendUpdatedLogBookEntry(DataToSend);
                            break;
                        case OperationType.Delete:
                            Response = await SendDeleteLogBookEntry(DataToSend);
                            break;
                    }
                }
                catch (TelvimexWebException)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
