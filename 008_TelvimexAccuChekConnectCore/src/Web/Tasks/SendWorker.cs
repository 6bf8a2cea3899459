/*
 * Defines a generic base task that sends one item to the web server and reports the outcome, plus
 * a subclass for bolus settings. Each subclass subscribes one server method to SendCommandCall and
 * sets TypeName in its constructor. ExecuteTaskAsync then runs PushToWeb, which invokes that
 * handler and stores the result in Response. PerformPostExec maps Response to a
 * SendDataToWebResponse that carries TypeName and BroadcastData.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Tasks
{
    using System.Threading.Tasks;
    using Api;
    using static DomainModel.WebRecord;
    using LogbookEntry;
    using Model;
    using Telvimex.Logging;

    public class SendBolusSettingsTask :
        SendDataToWebTask<Api.DeviceSettings>
    {
        public SendBolusSettingsTask(IConnectWebServer webServer, AssociationInfo credentials, IDeviceIdentification device, Api.DeviceSettings deviceSettings, string typeName = null, string broadcastData = null)
            : base(webServer, credentials, device, deviceSettings, typeName, broadcastData)
        {
            // Replaces any typeName passed to the constructor, so the response is always labelled
            // BolusSettings.
            this.TypeName = EntryType.BolusSettings.ToString();
            SendCommandCall += WebServer.SendSettings;
        }
    }

    public abstract class SendDataToWebTask<T>
    {
        public IConnectWebServer WebServer { get; set; }

        protected AssociationInfo Credentials { get; set; }
        protected IDeviceIdentification OriginDevice { get; set; }

        protected T DataToSend { get; set; }

        protected RequestResult Response
        {
            get;
            set;
        }

        protected string TypeName
        {
            get;
            set;
        }

        protected string BroadcastData
        {
            get;
            set;
        }

        protected SendDataToWebTask(IConnectWebServer webServer, AssociationInfo credentials, IDeviceIdentification device, T data, string typeName, string broadcastData)
        {
            Credentials = credentials;
            OriginDevice = device;
            DataToSend = data;
            TypeName = typeName;
            BroadcastData = broadcastData;
            WebServer = webServer;
        }

        /// <summary>
        /// The boolean from PushToWeb is discarded, so the returned status depends only on what
        /// Response holds after the push.
        /// </summary>
        public virtual async Task<SendDataToWebResponse> ExecuteTaskAsync()
        {
            await PushToWeb().ConfigureAwait(false);

            return PerformPostExec();
        }

        protected PatientData GetPatientInformation()
        {
            // Dereferences Credentials, so callers must have checked it for null first, as
            // PushToWeb does.
            return new PatientData { PatientGuid = Credentials.PatientGUID };
        }

        protected SendDataToWebResponse BuildResponse(SendDataToWebResponse.WebResponse status)
        {
            return new SendDataToWebResponse { Response = status, TypeName = TypeName, BroadcastData = BroadcastData };
        }

        /// <summary>
        /// Subclasses attach the server method here. PushToWeb invokes it with the server
        /// credentials, the origin device, the data and the patient information.
        /// </summary>
        protected event WebCommandDelegate SendCommandCall;

        protected delegate Task<RequestResult> WebCommandDelegate(ServerAssociationCredentials credentials, IDeviceIdentification device, T data, PatientData patientInformation = null);

        /// <summary>
        /// Returns false only when the server call throws a TelvimexWebException; with no
        /// credentials or device nothing is sent, true is returned and Response keeps its previous
        /// value.
        /// </summary>
        protected virtual async Task<bool> PushToWeb()
        {
            if (Credentials != null && OriginDevice != null)
            {
                try
                {
                    // Only ServerCredentials is passed from the association info. The patient GUID
                    // is sent separately through GetPatientInformation.
                    Response = await SendCommandCall(Credentials.ServerCredentials, OriginDevice, DataToSend, GetPatientInformation());
                }
                catch (TelvimexWebException wex)
                {
                    Logger.Log(typeof(SendDataToWebTask<T>), "ERROR SENDING DATA TO THE WEB..." + wex.Message);

                    return false;
                }
            }

            return true;
        }


        protected virtual SendDataToWebResponse PerformPostExec()
        {
            var webReponse = WebUtilities.GetWebReponse(Response);
            // TryAgain is the fallback, so a web response outside the three listed cases is
            // reported as TryAgain rather than failure.
            var returnCode = SendDataToWebResponse.WebResponse.TryAgain;
            switch (webReponse)
            {
                case WebUtilities.WebResponse.Failure:
                    returnCode = SendDataToWebResponse.WebResponse.Failure;
                    break;
                case WebUtilities.WebResponse.Success:
                    returnCode = SendDataToWebResponse.WebResponse.Success;
                    break;
                case WebUtilities.WebResponse.TryAgain:
                    returnCode = SendDataToWebResponse.WebResponse.TryAgain;
                    break;
            }
            return BuildResponse(returnCode);
        }
    }
}
