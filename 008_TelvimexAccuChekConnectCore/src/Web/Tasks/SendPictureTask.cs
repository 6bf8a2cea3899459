namespace Telvimex.AccuChekConnect.Core.Web.Tasks
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading.Tasks;
    using DomainModel;
    using Api;
    using Extensions.Strings;
    using LogbookEntry;
    using Telvimex.Logging;

    /// <summary>
    /// Uploads one entry picture; the picture's logbook entry UUID is used as the broadcast data.
    /// </summary>
    public class SendPictureTask
    {
        private readonly ServerAssociationCredentials _credentials;
        private RequestResult _sendPictureResponse;
        private static readonly Type Tag = typeof(SendPictureTask);
        public IWebStore WebStore { get; set; }

        public SendPictureTask(IWebStore webStore, ServerAssociationCredentials creds)
        {
            _credentials = creds;
            WebStore = webStore;
        }

        public async Task<SendDataToWebResponse> ExecuteTaskAsync(EntryPicture picture)
        {

            SendDataToWebResponse response = new SendDataToWebResponse
            {
                Response = SendDataToWebResponse.WebResponse.Failure,
                TypeName = DomainModel.WebRecord.EntryType.Pictures.ToString(),
                BroadcastData = picture.LogbookEntryUuid
            };

            try
            {
                // A true push counts as success only when the stored request result also reports
                // success; a result that may clear later leaves the picture queued to try again.
                if (await PushToWebAsync(picture).ConfigureAwait(false) && GetResponseSuccess())
                {
                    response.Response = SendDataToWebResponse.WebResponse.Success;
                }
                else if (GetSendPictureResponse() != null &&
                         WebUtilities.GetWebReponse(GetSendPictureResponse()) == WebUtilities.WebResponse.TryAgain)
                {
                    response.Response = SendDataToWebResponse.WebResponse.TryAgain;
                }
                else
                {
                    response.Response = SendDataToWebResponse.WebResponse.Failure;
                }
            }
            catch (Exception ex)
            {
                //swallow this for now because the web site poll for the data anyway
                Logger.Log<SendPictureTask>("Failed to send picture", ex);
            }

            return response;

        }

        protected virtual Task<RequestResult> SendPicture(byte[] imageBytes, string logbookEntryUuid, ESelector selector, int slot, PictureType pictureType)
        {
            return SendPicture(_credentials, imageBytes, logbookEntryUuid, selector, slot, pictureType);
        }
        protected string GetFileExtension(string filePath)
        {
            return Path.GetExtension(filePath);
        }

        /// <summary>
        /// Expects LogbookEntryUuid in the form uuid_type_slot, for example "abc_Bg_1" gives uuid
        /// "abc", type Bg and slot 1.
        /// </summary>
        protected async Task<bool> PushToWebAsync(EntryPicture picture)
        {
            if (_credentials != null && picture != null && picture.LogbookEntryUuid != null)
            {
                try
                {
                    var uuidParts = picture.LogbookEntryUuid.Split('_');
                    if (uuidParts.Length != 3)
                    {
                        Logger.Log(Tag, "ERROR CONVERTING ENTRY PICTURE UUID TO WEB PICTURE OBJECT");
                        return false;
                    }

                    var pictureUuid = uuidParts[0];
                    DomainModel.Picture.PictureType pictureType;
                    // An unrecognised type part falls back to the Bg picture type.
                    if (!Enum.TryParse(uuidParts[1], out pictureType))
                    {
                        pictureType = DomainModel.Picture.PictureType.Bg;
                    }

                    var pictureSlot = uuidParts[2];
                    // A slot of "X" means the picture is not sent, and false is returned.
                    if (pictureSlot.EqualsIgnoreCase("X"))
                    {
                        Logger.Log(Tag, "GOT X IMAGE CONVERTING ENTRY PICTURE UUID TO WEB PICTURE OBJECT (ignoring send to web)");
                        return false;
                    }
                    
                    var selector = WebUtilities.ConvertTagToSelector(pictureType);
                    // Convert.ToInt32 throws FormatException on a non-numeric slot, and only
                    // TelvimexWebException is caught here.
                    var slot = Convert.ToInt32(pictureSlot);
                    // The file path is used only to choose the picture format, while the bytes come
                    // from PictureInBytes.
                    var filePath = picture.FilePath;

                    if (filePath == null)
                    {
                        return false;
                    }

                    var pictureFileType = GetFileExtension(filePath);
                    var webPicturetype = Api.PictureType.Jpeg; // most of the picture are jpeg (only pluse and bg are png)
                    if (pictureFileType != null && WebUtilities.IsPNG(pictureFileType))
                    {
                        webPicturetype = Api.PictureType.Png;
                    }

                    // The size is logged in megabytes with three decimals, for example 1572864
                    // bytes gives "1.500MB".
                    Logger.Log(Tag, "IMAGE SIZE AFTER SCALING in MB: " + ((picture.PictureInBytes.Length / 1024.0 / 1024.0).ToString("F3", CultureInfo.InvariantCulture)) + "MB");

                    var requestResult = await SendPicture(picture.PictureInBytes, pictureUuid, selector, slot, webPicturetype);
                    SetSendPictureResponse(requestResult);

                }
                catch (TelvimexWebException)
                {
                    //Swallow for now...
                    return false;
                }
                // True means the request was made, whether or not the server accepted it.
                return true;
            }
            return false;
        }

        protected virtual void SetSendPictureResponse(RequestResult response)
        {
            _sendPictureResponse = response;
        }

        public virtual RequestResult GetSendPictureResponse()
        {
            return _sendPictureResponse;
        }

        public virtual bool GetResponseSuccess()
        {
            return _sendPictureResponse != null && _sendPictureResponse.Succeeded;
        }

        /// <summary>
        /// Sends a picture of the logbook entry to the web
        /// </summary>
        /// <param name="credentials">serve association (openId)</param>
        /// <param name="fileInBytes">picture to send</param>
        /// <param name="logBookEntryUuid">logbook entry uuid</param>
        /// <param name="selector">the type of the </param>
        /// <param name="slot">Optional - The number of pictures in a case of multiple pictures</param>
        /// <param name="pictureType">Optional - Indicates whether the picture uploaded is a jpg or png</param>
        public async Task<RequestResult> SendPicture(ServerAssociationCredentials credentials, byte[] fileInBytes, string logBookEntryUuid, ESelector selector, int slot, PictureType pictureType)
        {

            // CheckSendPictureParameters returns true when any parameter is null.
            if (CheckSendPictureParameters(credentials, fileInBytes, logBookEntryUuid, selector, pictureType))
            {
                throw TelvimexUtility.GetTelvimexWebException(TelvimexWebError.InvalidRequestInformation, "Null parameter");
            }

            //in profablet we need to create a different uuid so we don't update the original logbook item with the 
            //uploaded picture like the cp417...
            string uuid = logBookEntryUuid;
            // "cdf.value" is the default selector value; only the branches that set selectorValue
            // override it.
            var selectorValue = "cdf.value";
            if (selector == ESelector.Bp)
            {
                // Each record type gets its own UUID derived from the entry UUID so that the
                // picture attaches to that record; Bg and MealSize keep the entry UUID itself.
                uuid = UUIDGenerator.GenerateBPSystolicUUID(logBookEntryUuid);
            }
            else if (selector == ESelector.Weight)
            {
                uuid = UUIDGenerator.GenerateWeightUUID(logBookEntryUuid);
            }
            else if (selector == ESelector.Exercise)
            {
                uuid = UUIDGenerator.GenerateExerciseUUID(logBookEntryUuid);
            }
            else if (selector == ESelector.Bg)
            {
                uuid = logBookEntryUuid;
            }
            else if (selector == ESelector.Insulin)
            {
                uuid = UUIDGenerator.GenerateInsulinUUID(logBookEntryUuid);
            }
            else if (selector == ESelector.Notes)
            {
                uuid = UUIDGenerator.GenerateNotesUUID(logBookEntryUuid);
            }
            else if (selector == ESelector.Medication)
            {
                //cswpplogic we are allways assuming the first medication item is the one that has been sent (not supported in profablet so far)
                uuid = UUIDGenerator.GenerateMedicationUUID(logBookEntryUuid, 0);
            }
            else if (selector == ESelector.MealSize)
            {
                uuid = logBookEntryUuid;
                selectorValue = selector.Value();
            } 
            else if (selector == ESelector.MealCarbs)
            {
                // Carbs and calories share the meal UUID and are told apart only by the selector
                // value.
                uuid = UUIDGenerator.GenerateMealUUID(logBookEntryUuid);
                selectorValue = selector.Value();
            }
            else if (selector == ESelector.MealCalories)
            {
                uuid = UUIDGenerator.GenerateMealUUID(logBookEntryUuid);
                selectorValue = selector.Value();
            }
            else if (selector == ESelector.HealthState)
            {
                //cswpplogic we are allways assuming the first medication item is the one that has been sent (not supported in profablet so far)
                uuid = UUIDGenerator.GenerateHealthStateUUID(logBookEntryUuid, 0);
                selectorValue = selector.Value();
            }
            else
            {
                // An unlisted selector keeps the entry UUID and sends its own selector value.
                selectorValue = selector.Value();
            }

            Logger.Log(Tag, "Sending picture to web. File size -->" + fileInBytes.Length);
          
            // The slot is sent as its decimal string.
            return await WebStore.SendPictureAsync(credentials, fileInBytes, pictureType.Value(), uuid, selectorValue, slot.ToString());
        }

        /// <summary>
        /// Checks all the send picture parameters to see if they are not null
        /// </summary>
        private bool CheckSendPictureParameters(ServerAssociationCredentials credentials, byte[] fileInBytes, string logBookEntryUuid, ESelector selector, PictureType contentType)
        {
            if (credentials == null || 
                fileInBytes == null || 
                selector == null || 
                contentType == null || 
                logBookEntryUuid == null)
            {
                return true;
            }
            return false;
        }
    }
}
