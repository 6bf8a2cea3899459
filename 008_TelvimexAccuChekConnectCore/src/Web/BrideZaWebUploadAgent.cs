/*
 * Uploads queued web records to the server, one at a time, through SendWebRecord, which picks a
 * sender method by the record's type. Each sender loads local data by the record's Uuid, converts
 * it to a web model and runs a send task, blocking on the task's Result. The base class supplies
 * Credentials, QueueIsEmpty and CanSendWebRecords, and gets the association manager, web record
 * repository and network monitor from the constructor. Each sender returns a SendDataToWebResponse
 * whose Success, Failure or TryAgain value goes back to the caller. For the two structured-test
 * types, the Uuid holds a test id and a day index joined by the scheduler's separator.
 */
using System;
using Autofac;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Platform;
using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.AccuChekConnect.Core.Web.Converters;
using Telvimex.AccuChekConnect.Core.Web.LogbookEntry;
using Telvimex.AccuChekConnect.Core.Web.Model;
using Telvimex.AccuChekConnect.Core.Web.Tasks;
using Telvimex.Logging;
using System.Text.RegularExpressions;

namespace Telvimex.AccuChekConnect.Core.Web
{
    /// <summary>
    /// Holds one collaborator per record type: repositories to load data, converters to build web
    /// models, and the scheduler that splits structured-test uuids and records days already sent.
    /// </summary>
    public class BrideZaWebUploadAgent : AbstractWebUploadAgent
    {
        private readonly IWebAssociationManager _webAssociationManager;
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly LogBookEntryWebModelConverter _logBookEntryWebModelConverter;
        private readonly IDeviceIdentification _deviceIdentification;
        private readonly IUserSettings _userSettings;
        private readonly IPictureEntryRespository _pictureEntryRespository;
        private readonly IPictureHelper _pictureHelper;
        private readonly RecommendationSettingsCreator _recommendationSettingsCreator;
        private readonly IRecommendationSettingsRepository _recommendationSettingsRepository;
        private readonly IStructuredTestRepository _structuredTestRepository;
        private readonly StructuredTestToWebConverter _structuredTestToWebConverter;
        private readonly WebStructuredTestsScheduler _webStructuredTestsScheduler;
        /// <summary>
        /// Also passed to the base class; here it is read only by the wifi-only check for pictures.
        /// </summary>
        private readonly INetworkMonitor _networkMonitor;

        /// <summary>
        /// webAssociationManager, networkMonitor and webRepo go to the base class; the first two
        /// are also kept here for credential refresh and the picture network check.
        /// </summary>
        public BrideZaWebUploadAgent(IWebAssociationManager webAssociationManager,
            ILogBookEntryRepository logBookEntryRepository,
            LogBookEntryWebModelConverter logBookEntryWebModelConverter,
            IDeviceIdentification deviceIdentification,
            IUserSettings userSettings,
            IPictureEntryRespository pictureEntryRespository,
            IPictureHelper pictureHelper,
            RecommendationSettingsCreator recommendationSettingsCreator,
            IRecommendationSettingsRepository recommendationSettingsRepository,
            IStructuredTestRepository structuredTestRepository,
            StructuredTestToWebConverter structuredTestToWebConverter,
            WebStructuredTestsScheduler webStructuredTestsScheduler,
            INetworkMonitor networkMonitor,
            WebRecordRepository webRepo
            ) : base(webAssociationManager, webRepo, networkMonitor)
        {
            _webAssociationManager = webAssociationManager;
            _logBookEntryRepository = logBookEntryRepository;
            _logBookEntryWebModelConverter = logBookEntryWebModelConverter;
            _deviceIdentification = deviceIdentification;
            _userSettings = userSettings;
            _pictureEntryRespository = pictureEntryRespository;
            _pictureHelper = pictureHelper;
            _recommendationSettingsCreator = recommendationSettingsCreator;
            _recommendationSettingsRepository = recommendationSettingsRepository;
            _structuredTestRepository = structuredTestRepository;
            _structuredTestToWebConverter = structuredTestToWebConverter;
            _webStructuredTestsScheduler = webStructuredTestsScheduler;
            _networkMonitor = networkMonitor;
        }

        /// <summary>
        /// An unknown type throws ArgumentOutOfRangeException instead of returning a response.
        /// </summary>
        protected override SendDataToWebResponse SendWebRecord(WebRecord webRecord) {
            switch (webRecord.Type) {
                case WebRecord.EntryType.LogBookEntry:
                    return SendLogBookEntry(webRecord);
                case WebRecord.EntryType.Pictures:
                    return SendPictureTask(webRecord);
                case WebRecord.EntryType.BolusSettings:
                    return SendBolusSettingsTask(webRecord);
                case WebRecord.EntryType.ThreeDay:
                    return SendThreeDayProfile(webRecord);
                case WebRecord.EntryType.TestinInPairs:
                    return SendTestingInPairs(webRecord);
                default:
                    throw new ArgumentOutOfRangeException("webRecord");
            }
        }

        /// <summary>
        /// Returns false without any network call when nothing is queued or the base class refuses
        /// sending, so a refresh happens only when there is work to do.
        /// </summary>
        public override bool TryRefreshCredentials()
        {
            if (QueueIsEmpty() || !CanSendWebRecords())
            {
                return false;
            }

            var refreshResult = _webAssociationManager.RefreshAssociationInfoAsync();
            // Wait blocks the calling thread until the refresh finishes; an exception in the task
            // comes out as an AggregateException.
            refreshResult.Wait();
            return refreshResult.Result == RefreshAssociationResult.Success;
        }

        /// <summary>
        /// New, Update and Delete are each passed on with the same operation; any other operation
        /// value leaves the response null.
        /// </summary>
        private SendDataToWebResponse SendLogBookEntry(WebRecord webRecord)
        {
            SendDataToWebResponse sendDataToWebResponse = null;
            switch (webRecord.Operation)
            {
                case WebRecord.OperationType.New:
                    sendDataToWebResponse = SendLogBookEntryTask(webRecord, WebRecord.OperationType.New);
                    break;
                case WebRecord.OperationType.Update:
                    sendDataToWebResponse = SendLogBookEntryTask(webRecord, WebRecord.OperationType.Update);
                    break;
                case WebRecord.OperationType.Delete:
                    sendDataToWebResponse = SendLogBookEntryTask(webRecord, WebRecord.OperationType.Delete);
                    break;
            }

            return sendDataToWebResponse;
        }

        private SendDataToWebResponse SendLogBookEntryTask(WebRecord webRecord, WebRecord.OperationType operation)
        {
            
            LogBookEntryWebItem logBookEntey = null;
            // New and Update load the stored entry and convert it; Delete builds an item from the
            // uuid alone, so no stored entry is needed.
            switch (webRecord.Operation)
            {
                case WebRecord.OperationType.New:
                case WebRecord.OperationType.Update:
                    var entry = _logBookEntryRepository.GetEntry(webRecord.Uuid);
                    logBookEntey = _logBookEntryWebModelConverter.Convert(entry);
                    break;
                case WebRecord.OperationType.Delete:
                    logBookEntey = new LogBookEntryWebItem(webRecord.Uuid);
                    break;
            }

            // The server is resolved from the container on every send rather than injected through
            // the constructor.
            var sendLogBookEntryTask = new SendLogBookEntryTask(AppContainer.Instance.Resolve<IConnectWebServer>(),
                Credentials,
                _deviceIdentification,
                logBookEntey);
            var sendDataToWebResponse = sendLogBookEntryTask.ExecuteTaskAsync(operation).Result;

            return sendDataToWebResponse;
        }

        private SendDataToWebResponse SendPictureTask(WebRecord webRecord)
        {
            // With wifi-only picture upload and only a cellular connection, TryAgain is returned
            // before any data is read, so the picture is not sent on this pass.
            if (_userSettings.PictureUploadMethod == PictureUploadSettings.UploadOnWifiOnly && 
                _networkMonitor.GetStatus() == NetworkStatus.CellularOnly)
            {
                return new SendDataToWebResponse()
                    {
                        Response = SendDataToWebResponse.WebResponse.TryAgain
                    };
            }

            // A picture record's Uuid is the picture's integer id, written with the invariant
            // culture by WebSyncQueue; a non-numeric value makes int.Parse throw FormatException.
            var picture = _pictureEntryRespository.GetPicture(int.Parse(webRecord.Uuid));
            if (picture == null)
            {
                //deleted before it was pushed to web, nothing more to do
                return new SendDataToWebResponse()
                    {
                        Response = SendDataToWebResponse.WebResponse.Success
                    };
            }

            var logbookEntry = _logBookEntryRepository.GetEntry(picture.LogBookEntryId);
            var pictureBytes = _pictureHelper.GetPictureInBytes(picture);
            // Missing picture bytes give Failure, not TryAgain.
            if (pictureBytes == null)
            {
                return new SendDataToWebResponse()
                    {
                        Response = SendDataToWebResponse.WebResponse.Failure
                    };
            }

            // The key joins the entry's Uuid, AssociatedEntry and SlotId with underscores, so
            // entry "e1", associated entry 2 and slot 1 give "e1_2_1".
            var entryPicture = new EntryPicture()
                {
                    PictureInBytes = pictureBytes,
                    LogbookEntryUuid = logbookEntry.Uuid + "_" + picture.AssociatedEntry + "_" + picture.SlotId,
                    FilePath = picture.PicturePath
                };
            // Unlike the other senders, this one resolves IWebStore and passes only the
            // ServerCredentials part of Credentials.
            var sendPictureTask = new SendPictureTask(AppContainer.Instance.Resolve<IWebStore>(), Credentials.ServerCredentials);

            return sendPictureTask.ExecuteTaskAsync(entryPicture).Result;
        }

        private SendDataToWebResponse SendBolusSettingsTask(WebRecord webRecord)
        {
            var device = GetAccuChekConnectDevice();
            // A null Uuid comes from WebSyncQueue.AddBolusSettings and builds settings from the
            // current state. A non-null Uuid comes from AddBolusRecommendation and loads that
            // stored record.
            var settings = webRecord.Uuid == null
                ? _recommendationSettingsCreator.Create()
                : _recommendationSettingsRepository.Get(webRecord.Uuid);

            var deviceSettings = BolusSettingsToWebBolusSettingsConverter.Convert(_userSettings, settings, device);
            var task = new SendBolusSettingsTask(AppContainer.Instance.Resolve<IConnectWebServer>(),
                                                 Credentials,
                                                 _deviceIdentification,
                                                 deviceSettings);
            return task.ExecuteTaskAsync().Result;
        }

        private SendDataToWebResponse SendThreeDayProfile(WebRecord webRecord) {
            // Regex.Split treats the separator as a regex pattern. For a uuid made of test id T,
            // the separator and day 2, tokens[0] is T and tokens[1] is "2".
            string[] tokens = Regex.Split(webRecord.Uuid, _webStructuredTestsScheduler.DayIndexSeperator);
            // The "as" cast gives null if the stored test is not a ThreeDayTest.
            var threeDay = _structuredTestRepository.GetStructuredTest(tokens[0]) as ThreeDayTest;
            var dayIndex = int.Parse(tokens[1]);

            var structuredTest = _structuredTestToWebConverter.ConvertStructuredTestToWebEntry(threeDay, dayIndex);
            var stTask = new SendStructuredTestTask(AppContainer.Instance.Resolve<IConnectWebServer>(),
                Credentials,
                _deviceIdentification,
                structuredTest);

            var sendDataToWebResponse = stTask.ExecuteTaskAsync().Result;

            // Both Success and Failure mark the day as sent, so only other responses, such as
            // TryAgain, leave it unrecorded.
            if (sendDataToWebResponse.Response == SendDataToWebResponse.WebResponse.Success ||
                sendDataToWebResponse.Response == SendDataToWebResponse.WebResponse.Failure) {
                _webStructuredTestsScheduler.RecordDaySentToWeb(webRecord.Uuid);
            }

            return sendDataToWebResponse;
        }

        /// <summary>
        /// Follows the same steps as SendThreeDayProfile, but loads a TipTest and uses the
        /// TestinInPairs record type.
        /// </summary>
        private SendDataToWebResponse SendTestingInPairs(WebRecord webRecord) {
            string[] tokens = Regex.Split(webRecord.Uuid, _webStructuredTestsScheduler.DayIndexSeperator);
            var tipTest = _structuredTestRepository.GetStructuredTest(tokens[0]) as TipTest;
            var dayIndex = int.Parse(tokens[1]);

            var structuredTest = _structuredTestToWebConverter.ConvertStructuredTestToWebEntry(tipTest, dayIndex);
            var stTask = new SendStructuredTestTask(AppContainer.Instance.Resolve<IConnectWebServer>(),
                Credentials,
                _deviceIdentification,
                structuredTest);

            var sendDataToWebResponse = stTask.ExecuteTaskAsync().Result;

            // Like the three-day path, a Failure also records the day as sent.
            if (sendDataToWebResponse.Response == SendDataToWebResponse.WebResponse.Success ||
                sendDataToWebResponse.Response == SendDataToWebResponse.WebResponse.Failure) {
                _webStructuredTestsScheduler.RecordDaySentToWeb(webRecord.Uuid);
            }

            return sendDataToWebResponse;
        }

        /// <summary>
        /// Builds the device from the device identification's model number, brand name and serial
        /// number, with a fixed device type key and null as the third argument.
        /// </summary>
        private Device GetAccuChekConnectDevice() {
            var deviceModel = new et_DeviceModel()
                {
                    ModelUID = _deviceIdentification.ModelNumber,
                    DeviceType = new et_DeviceType()
                        {
                            TypeKey = e_DeviceType.cdfdevim
                        },
                    ModelName = _deviceIdentification.BrandName
                };

            return new Device(_deviceIdentification.SerialNumber, deviceModel, null);
        }
    }
}
