/*
 * Builds CDF XML documents from logbook entries, structured tests and device settings, and hands
 * them to an IWebStore for sending. Every record send goes through SendRecords, which checks its
 * arguments, picks a new or deleted sync type, and converts the data on a separate task in
 * ConvertRecordsToXml. That method clears the instance's working lists and sorts the input into
 * logbook entries and structured tests. It then builds results, patient events and extended data,
 * and wraps everything into one ct_CoSoDataFormat. While results are built, qualifier and
 * medication definitions are collected in instance lists and emitted once in DataDefinitions, so
 * one conversion must finish before the next one on the same instance starts. Updates are sent as
 * a delete of a dummy entry followed by a send flagged as an update, and settings are serialized
 * and sent on their own path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Autofac;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Web.LogbookEntry;
using Telvimex.AccuChekConnect.Core.Web.Model;
using Telvimex.Logging;
using Telvimex.PclSupport;
using DataProfile = Telvimex.AccuChekConnect.Core.Web.Api.DataProfile;
using Device = Telvimex.AccuChekConnect.Core.Web.Api.Device;
using DeviceSettings = Telvimex.AccuChekConnect.Core.Web.Api.DeviceSettings;
using EEventType1 = Telvimex.AccuChekConnect.Core.Web.Model.e_EventType1;
using InsulinWebItem = Telvimex.AccuChekConnect.Core.Web.LogbookEntry.InsulinWebItem;
using MealWebItem = Telvimex.AccuChekConnect.Core.Web.LogbookEntry.MealWebItem;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    /// <summary>
    ///     A <see cref="IConnectWebServer" /> interface implementation to handle logbook entries
    /// </summary>
    public class ConnectWebServer : IConnectWebServer
    {
        /// <summary>
        /// Logging tag for every Logger.Log call in the class: the full name of this type.
        /// </summary>
        private readonly string _tag = typeof(ConnectWebServer).ToString();

        /// <summary>
        /// Upper bound on the MedicationName written for a non-insulin medication definition.
        /// AddPatientMedicationQualifier cuts longer names, so a 42-character name is emitted as
        /// its first 30 characters while its GUID is still derived from the full text.
        /// </summary>
        private const int MAX_MEDICATION_NAME_LENGTH = 30;
        /// <summary>
        /// Transport for the finished XML: record documents go to SendDataRecordsAsync and settings
        /// documents go to SendBolusSettingsAsync.
        /// </summary>
        private readonly IWebStore _webStore;
        /// <summary>
        /// Source of the Root value stamped on every result, comment, event, recurrence and
        /// reference. GetRootInfo asks it again on each use rather than storing the value.
        /// </summary>
        private readonly ICdfRootProvider _cdfRootProvider;
        
        /// <summary>
        /// Structured tests converted during the current call. AddThreeDayProfile and
        /// AddTestingInPairs fill it, and it is emitted in the extended data. When it is not empty,
        /// GetExtendedData writes no logbook assignments at all.
        /// </summary>
        private readonly IList<ct_StructuredTest> _structuredTestList = new List<ct_StructuredTest>();
        /// <summary>
        /// Logbook entries of the current call, in input order. Besides plain entries from
        /// SortWebData, it also receives every measurement taken out of a structured test, so those
        /// measurements become results too.
        /// </summary>
        private readonly IList<LogBookEntryWebItem> _results= new List<LogBookEntryWebItem>();
        /// <summary>
        /// Result qualifier definitions written into DataDefinitions. Emotional states, health
        /// states and control levels append to it while results are built, so it is only complete
        /// after every entry has been processed.
        /// </summary>
        private readonly IList<t_ResultQualifier> _resultQualifierDefinitions = new List<t_ResultQualifier>();
        /// <summary>
        /// Trimmed health state text to its GUID, used only to keep health state definitions to one
        /// per state within a call.
        /// </summary>
        private readonly Dictionary<string, string> _resultQualifierDefinitionsMap = new Dictionary<string, string>();
        /// <summary>
        /// Trimmed emotional state text to its GUID, used only to keep emotional state definitions
        /// to one per state within a call. A state not found in the lookup map is stored here with
        /// a null GUID.
        /// </summary>
        private readonly Dictionary<string, string> _resultQualifierDefinitionsEmotionMap = new Dictionary<string, string>();
        /// <summary>
        /// Event qualifier definitions written into DataDefinitions. Exercise titles, through
        /// GetExerciseQualifier, are their only source.
        /// </summary>
        private readonly IList<t_EventQualifier> _eventQualifierDefinitions = new List<t_EventQualifier>();
        /// <summary>
        /// Trimmed exercise title to its GUID, keeping each exercise definition to one per call.
        /// </summary>
        private readonly Dictionary<string, string> _eventQualifierDefinitionsMap = new Dictionary<string, string>();
        /// <summary>
        /// Medication definitions written into DataDefinitions. Insulin items feed it with
        /// IsInsulin Y, and medication details feed it with IsInsulin N.
        /// </summary>
        private readonly IList<t_Medication> _medicationDefinitions = new List<t_Medication>();
        /// <summary>
        /// Medication name to GUID, used to de-duplicate _medicationDefinitions. Insulin and
        /// non-insulin medications share this map, so when the same name appears as both, only the
        /// first definition built in the call is kept.
        /// </summary>
        private readonly Dictionary<string, string> _medicationDefinationMap = new Dictionary<string, string>();
        /// <summary>
        /// Lookup from emotional state text to a fixed GUID. Like the three maps below, it is never
        /// cleared between calls, unlike the per-call maps above.
        /// </summary>
        private readonly IDictionary<string, string> _emotionalStateMap;
        /// <summary>
        /// Exercise title to GUID. Titles not found here gain a generated entry in
        /// GetExerciseQualifier, and that entry stays for the life of the instance.
        /// </summary>
        private readonly IDictionary<string, string> _exerciseTypeMap;
        /// <summary>
        /// Health state text to GUID. Unknown states gain a generated entry in
        /// GetHealthStateQualifier, and that entry persists across calls.
        /// </summary>
        private readonly IDictionary<string, string> _healthStateMap;        
        /// <summary>
        /// Medication name to GUID. AddPatientMedicationQualifier extends it with generated GUIDs,
        /// which are kept across calls.
        /// </summary>
        private readonly IDictionary<string, string> _medicationsMap;
        
        /// <summary>
        ///     Instantiate the <see cref="ConnectWebServer" />.
        /// </summary>
        /// <param name="webStore">An <see cref="IWebStore" /> interface</param>
        /// <param name="cdfRootProvider">An <see cref="ICdfRootProvider" /> interface</param>
        public ConnectWebServer(IWebStore webStore, ICdfRootProvider cdfRootProvider)
        {
            _webStore = webStore;
            _cdfRootProvider = cdfRootProvider;
            // The four lookup maps are built once per instance here and later grown in place.
            // ClearModel does not reset them, so a GUID generated in one request is reused by the
            // next.
            _emotionalStateMap = TelvimexUtility.CreateEmotionalStateMap();
            _exerciseTypeMap = TelvimexUtility.CreateExerciseTypeMap();
            _healthStateMap = TelvimexUtility.CreateHealthStateMap();
            _medicationsMap = TelvimexUtility.CreateMedicationsMap();
        }

        /// <inheritdoc />
        public Task<RequestResult> SendLogbookEntry(ServerAssociationCredentials credentials,
                                                    IDeviceIdentification device,
                                                    LogBookEntryWebItem logbookEntry,
                                                    PatientData patientInformation)
        {
            // The public send calls the update-capable overload with shouldUpdate false, so its
            // results carry IsAnnotated N and IsEdited N.
            return SendLogbookEntry(credentials, device, logbookEntry, patientInformation, false);
        }

        /// <summary>
        /// Return the root info for the xml file. 
        /// </summary>
        /// <returns></returns>
        private string GetRootInfo()
        {
            // Not cached: each call asks the provider for the root again.
            return _cdfRootProvider.GetRoot();
        }

        /// <summary>
        /// Sends the logbook even with info whether is it for update
        /// </summary>
        /// <param name="credentials">The server association credentials.</param>
        /// <param name="device">The device information.</param>
        /// <param name="logbookEntry">The logbook entry to be sent.</param>
        /// <param name="patientInformation">The patient information.</param>
        /// <param name="shouldUpdate">bool value that whether the send request is for normal send or for editing the logbook entry</param>
        /// <returns></returns>
        private Task<RequestResult> SendLogbookEntry(ServerAssociationCredentials credentials,
                                                     IDeviceIdentification device,
                                                     LogBookEntryWebItem logbookEntry,
                                                     PatientData patientInformation, bool shouldUpdate)
        {
            // A null argument is reported by throwing, not by a failed RequestResult, so callers
            // must catch the web exception.
            if (credentials == null || device == null || logbookEntry == null || patientInformation == null)
            {
                throw TelvimexUtility.GetTelvimexWebException(TelvimexWebError.InvalidRequestInformation, "Null parameter");
            }

            t_Device tDevice = GetTDevice(device);
            var webData = new List<IWebData> {logbookEntry};
            // The action is New even for an update. An update differs only through the flag passed
            // below, which sets IsAnnotated and, for manual entries, IsEdited.
            var change = ELogBookEntryAction.New;

            // The two branches differ only in the last argument, updateFlag; zipData is false in
            // both.
            if (!shouldUpdate)
            {
                return SendRecords(credentials, tDevice, webData, patientInformation.PatientGuid, change, false, false);
            }
            else
            {
                return SendRecords(credentials, tDevice, webData, patientInformation.PatientGuid, change, false, true);               
            }
        }
        
        /// <inheritdoc />
        public async Task<RequestResult> UpdateLogbookEntry(ServerAssociationCredentials credentials,
                                                            IDeviceIdentification device,
                                                            LogBookEntryWebItem logbookEntry,
                                                            PatientData patientInformation)
        {
            // An update is two requests. First a delete built from a dummy copy of the entry is
            // sent, then the real entry is sent with the update flag. If the delete does not
            // succeed, its result is returned and nothing is sent. An exception from either step
            // propagates to the caller.
            LogBookEntryWebItem dummyLogBookItem = TelvimexUtility.GenerateDummyLogbookForUpdate(logbookEntry);
            RequestResult updateResult;
            RequestResult result = await DeleteLogbookEntry(credentials, device, dummyLogBookItem, patientInformation);
            if (result.Succeeded)
            {
                Logger.Log(_tag, "Delete dummy logbook successfully");
                // Sent through the private overload with shouldUpdate true, so the results are
                // marked as annotated and manual entries are marked as edited.
                updateResult = await SendLogbookEntry(credentials, device, logbookEntry, patientInformation, true);
                var status = updateResult.Succeeded ? "success" : "fail";
                Logger.Log(_tag, "Send logbook update: " + status);
                return updateResult;
            }
            return result;
        }

        /// <inheritdoc />
        public async Task<RequestResult> DeleteLogbookEntry(ServerAssociationCredentials credentials,
                                                            IDeviceIdentification device,
                                                            LogBookEntryWebItem logbookEntry,
                                                            PatientData patientInformation)
        {
            // Same null rule as sending: any null argument throws InvalidRequestInformation.
            if (credentials == null || device == null || logbookEntry == null || patientInformation == null)
            {
                throw TelvimexUtility.GetTelvimexWebException(TelvimexWebError.InvalidRequestInformation, "Null parameter");
            }

            t_Device tDevice = GetTDevice(device);
            var webData = new List<IWebData> {logbookEntry};
            var change = ELogBookEntryAction.Delete;

            // SendRecords turns the Delete action into cdfsyncdeleted. That makes
            // ConvertRecordsToXml skip the extended data, and every result, event, comment and
            // recurrence in the document carries the deleted change.
            return await SendRecords(credentials, tDevice, webData, patientInformation.PatientGuid, change, false, false);
        }

        /// <inheritdoc />
        public Task<RequestResult> DeleteLogbookEntry(ServerAssociationCredentials credentials,
                                                      IDeviceIdentification device,
                                                      string logbookEntryUUID,
                                                      PatientData patientInformation)
        {
            // The UUID is logged before the null check, so a null UUID still produces a log line
            // before the throw.
            Logger.Log(_tag, "UUID in lib: " + logbookEntryUUID);
            if (credentials == null || device == null || logbookEntryUUID == null || patientInformation == null)
            {
                throw TelvimexUtility.GetTelvimexWebException(TelvimexWebError.InvalidRequestInformation, "Null parameter");
            }

            // Only the UUID is known here, so a dummy logbook entry is built around it and sent
            // through the same conversion as a full delete.
            LogBookEntryWebItem dummyLogBookItem = TelvimexUtility.GenerateDummyLogbookForDelete(logbookEntryUUID);
            t_Device tDevice = GetTDevice(device);
            var webData = new List<IWebData> {dummyLogBookItem};
            var change = ELogBookEntryAction.Delete;

            return SendRecords(credentials, tDevice, webData, patientInformation.PatientGuid, change, false, false);
        }

        /// <inheritdoc />
        public Task<RequestResult> SendStructuredTest(ServerAssociationCredentials credentials,
                                                      IDeviceIdentification device,
                                                      StructuredTest structuredTest,
                                                      PatientData patientInformation)
        {
            // Same null rule as the logbook methods: any null argument throws.
            if (credentials == null || device == null || structuredTest == null || patientInformation == null)
            {
                throw TelvimexUtility.GetTelvimexWebException(TelvimexWebError.InvalidRequestInformation, "Null parameter");
            }
                      
            t_Device tDevice = GetTDevice(device);
            var webData = new List<IWebData> {structuredTest};
            var change = ELogBookEntryAction.New;

            // A structured test is always sent as new. SortWebData routes it by its test type, and
            // its measurements join the results list.
            return SendRecords(credentials, tDevice, webData, patientInformation.PatientGuid, change, false, false);
        }

        /// <inheritdoc />
        public async Task<RequestResult> SendSettings(ServerAssociationCredentials credentials,
                                                      IDeviceIdentification device,
                                                      DeviceSettings deviceSettings,
                                                      PatientData patient = null)
        {
            // deviceSettings is dereferenced before the try block, so a null argument fails
            // outside the wrapping below. Each device becomes a DeviceWithSettings through
            // GetSettingsDevice.
            var mapOfSettings = new Model.DeviceSettings
                                {
                                    Device = deviceSettings.GetDevice().Select(GetSettingsDevice).ToArray()
                                };

            // Unlike record sends, settings are serialized on the calling thread and do not touch
            // the per-call lists.
            string cdfXml = SerializeToXmlString(mapOfSettings);

            try
            {
                // Whatever the store throws is rethrown as an InvalidRequestInformation web
                // exception that carries only the original message.
                return await _webStore.SendBolusSettingsAsync(credentials, cdfXml, device);
            }
            catch (Exception ex)
            {
                throw TelvimexUtility.GetTelvimexWebException(TelvimexWebError.InvalidRequestInformation, ex.Message);
            }
        }

        /// <summary>
        /// Converts a preset profile for GetDeviceParameters. A null profile yields null, so the
        /// parameter is written without a profile. The custom name and data type item are copied as
        /// they are.
        /// </summary>
        private t_DataProfile GetTDataProfile(DataProfile dataProfile)
        {
            if (dataProfile == null)
            {
                return null;
            }
            IEnumerable<et_ProfileSegment> tProfileSegments = TelvimexUtility.GetTProfileSegments(dataProfile.GetProfileSegments());

            return new t_DataProfile
                   {
                       CustomName = dataProfile.GetCustomName(),
                       ProfileSegments = tProfileSegments.Maybe(p => p.ToArray()),
                       DataType = new rt_DataType
                                  {
                                      Item = dataProfile.GetDataType()
                                  }
                   };
        }

        /// <summary>
        /// Common path for every record send: validate, map the action to a sync type, build the
        /// XML on a separate task, then await the store. It throws for a null device, data list or
        /// patient GUID.
        /// </summary>
        private async Task<RequestResult> SendRecords(ServerAssociationCredentials credentials,
                                                      t_Device device,
                                                      List<IWebData> webData,
                                                      string patientGuid,
                                                      ELogBookEntryAction change, bool zipData, bool updateFlag)
        {
            if (SendRecordsPredicateCheck(device, webData, patientGuid))
            {
                throw TelvimexUtility.GetTelvimexWebException(TelvimexWebError.InvalidRequestInformation, "Null parameter");
            }
            // Only Delete maps to cdfsyncdeleted; New and any other action map to cdfsyncnew. The
            // actions are compared by their Value(), not as objects.
            var syncChange = change.Value() == ELogBookEntryAction.Delete.Value()
                                 ? e_SyncChangeType.cdfsyncdeleted
                                 : e_SyncChangeType.cdfsyncnew;

            // The conversion runs through Task.Factory.StartNew, so the XML is not built on the
            // caller's thread. It reads and writes the instance lists, so another conversion on
            // the same instance must not overlap it.
            string cdfXml = await Task.Factory.StartNew(() => ConvertRecordsToXml(device, webData, patientGuid, syncChange, updateFlag));
            return await _webStore.SendDataRecordsAsync(credentials, cdfXml);
        }

        /// <summary>
        /// Returns true when the input is invalid, that is, when any of the three values is null.
        /// </summary>
        private bool SendRecordsPredicateCheck(t_Device device, List<IWebData> webData, string patientGuid)
        {
            return device == null || webData == null || patientGuid == null;
        }

        /// <summary>
        /// Builds one document from the input, and the order of steps matters. ClearModel runs
        /// first so nothing from the previous call remains. SortWebData then fills _results and
        /// _structuredTestList, and the extended data reads those lists. The per-entry results and
        /// events come next, and their builders append to the definition lists that are read last.
        /// </summary>
        private string ConvertRecordsToXml(t_Device device, List<IWebData> webData, string patientGuid,
                                           e_SyncChangeType change, bool updateFlag)
        {
            ClearModel();
            SortWebData(webData, change);
            ct_ExtendedData extendedData = null;

            // Deletes carry no extended data, so a delete document holds no logbook assignments
            // and no structured tests.
            if (change != e_SyncChangeType.cdfsyncdeleted)
            {
                extendedData = GetExtendedData(webData);
            }

            // Convert from CT objects to a CDF compliant structure.
            var results = new List<t_Result>();
            IList<t_PatientEvent> patientEvents = new List<t_PatientEvent>();

            // Each entry contributes its results (main BG result, blood pressure, weight) and its
            // medication events. Entries taken from structured tests go through the same path.
            foreach (LogBookEntryWebItem logBookValue in _results)
            {
                IList<t_Result> resultsForLogbookEntry = GetResultsFromLogbookentry(logBookValue, change, updateFlag);
                // GetResultsFromLogbookentry never returns null here. The list may be empty, for
                // example for an entry with no BG and no other data.
                if (resultsForLogbookEntry != null)
                {
                    foreach (t_Result tResult in resultsForLogbookEntry)
                    {
                        results.Add(tResult);
                    }
                }

                IList<t_PatientEvent> topPatientEvents = GetTopPatientEvents(logBookValue, change, updateFlag);
                if (topPatientEvents != null && topPatientEvents.Count != 0)
                {
                    // The events of every entry that carries medications are appended to the
                    // patient element.
                    foreach (t_PatientEvent topPatientEvent in topPatientEvents)
                    {
                        patientEvents.Add(topPatientEvent);
                    }
                }

            }
            // A fresh list holding the same results in the same order.
            results = new List<t_Result>(results);

            t_Patients patients = null;
            // The patient element exists only when there is a GUID. SendRecords already rejects a
            // null GUID, so on that path exactly one patient is always written.
            if (patientGuid != null)
            {
                var patList = new List<t_PatientEvent>(patientEvents);
                var p = new t_Patient
                        {
                            Results = results.Any() ? results.ToArray() : null,
                            PatientEvents = patList.ToArray(),
                            GlobalUID = patientGuid
                        };

                patients = new t_Patients {Patient = new[] {p}};
            }
            // Definitions are gathered last because building the results and events is what fills
            // these lists. Each of the three arrays may be empty.
            var dataDefinitions = new object[]
                                  {
                                      new t_ResultQualifiers
                                      {
                                          ResultQualifier = _resultQualifierDefinitions.ToArray()
                                      },
                                      new t_EventQualifiers
                                      {
                                          EventQualifier = _eventQualifierDefinitions.ToArray()
                                      },
                                      new t_Medications
                                      {
                                          Medication = _medicationDefinitions.ToArray()
                                      }
                                  };

            return CreateCdfXml(patients, device, dataDefinitions, extendedData);
        }

        /// <summary>
        /// Wraps the parts into a single-part document (part 1 of 1) with a fixed schema version
        /// and the device as the data origin.
        /// </summary>
        private string CreateCdfXml(t_Patients patients, 
                                    t_Device device, 
                                    object[] dataDefinitions,
                                    ct_ExtendedData extendedData)
        {
            var obj = new ct_CoSoDataFormat
                      {
                          DataOrigin = new ct_DataOrigin {Item = device},
                          DataDefinitions = dataDefinitions,
                          DataSection = new ct_DataSection {Item = patients},
                          ExtendedData = extendedData,
                          PartNumber = 1,
                          TotalParts = 1,
                          SchemaVersion = "1.4.5"
                      };

            string cdfString = SerializeToXmlString(obj);
            return cdfString;
        }

        /// <summary>
        /// Builds the extended data for new records: one logbook assignment per non-null entry,
        /// plus the structured tests. Because the structured-test check sits inside the loop, any
        /// structured test in the call suppresses every assignment. For example, three plain
        /// entries give three assignments, while a test with six measurements gives none.
        /// </summary>
        private ct_ExtendedData GetExtendedData(List<IWebData> webData)
        {
            // Generate extended data
            IList<ct_LogbookAssignment> assignList = new List<ct_LogbookAssignment>();
            if (_results != null)
            {
                // Don't add logbook assignments if there is a structured test
                for (int i = 0; i < _results.Count; i++)
                {
                    if (_structuredTestList.Count == 0 && _results[i] != null)
                    {
                        assignList.Add(GetCtLogbookAssignment(_results[i]));
                    }
                }
            }

            // LogbookAssignment is null when there are no assignments. StructuredTest is always an
            // array, possibly empty.
            var extData = new ct_AssignmentsType
                          {
                              LogbookAssignment = assignList.Any() ? assignList.ToArray() : null,
                              StructuredTest = _structuredTestList.ToArray()
                          };

            return new ct_ExtendedData {Any = new[] {extData}};
        }

        /// <summary>
        /// Routes each input item by its runtime type. Three-day profiles and testing-in-pairs each
        /// add a structured test and push their measurements to _results, and a structured test of
        /// any other type is passed over. Plain logbook entries go to _results. Anything else
        /// throws InvalidOperationException and stops the conversion. A null list is ignored.
        /// </summary>
        private void SortWebData(IEnumerable<IWebData> webData, e_SyncChangeType change)
        {
            if (webData != null)
            {
                foreach (IWebData iobject in webData)
                {
                    var structuredTest = iobject as StructuredTest;
                    var logbookEntry = iobject as LogBookEntryWebItem;

                    if (structuredTest != null)
                    {
                        if (structuredTest.Type == StructuredTest.EStructuredTestType.THREEDAY)
                        {
                            AddThreeDayProfile((ThreeDayProfile) structuredTest, change);
                        }
                        else if (structuredTest.Type == StructuredTest.EStructuredTestType.PAIR)
                        {
                            AddTestingInPairs((TestingInPairs) structuredTest, change);
                        }
                    }
                    else if (logbookEntry != null)
                    {
                        _results.Add(logbookEntry);
                    }
                    else
                    {
                        throw new InvalidOperationException(String.Format("Unknown IWebData type: {0}", webData.GetType()));
                    }                                
                }
            }
        }

        /// <summary>
        /// Builds the flat results for one entry: the BG measurement with its qualifiers, related
        /// results and exercise events, then blood pressure and weight when present. The calls
        /// below also record definitions for emotional and health states, exercise titles and
        /// insulin medications as a side effect.
        /// </summary>
        private IList<t_Result> GetResultsFromLogbookentry(LogBookEntryWebItem logbookEntry,
                                                           e_SyncChangeType change, bool updateFlag)
        {
            string rootInfo = GetRootInfo();
            // Concatenating with string.Empty turns a null UUID into an empty Extension rather
            // than null.
            string extension = string.Empty + logbookEntry.GetUuid();

            var tResultType = new et_ResultType
                              {
                                  TypeKey = e_ResultType.cdfresmeasurement
                              };

            var dataType = new rt_DataType
                           {
                               Item = e_DataType.cdfdatbg
                           };

            t_DateTime tResultDate = null;

            // Both the timestamp and the time zone are needed; without either one, ResultDate
            // stays null.
            if (logbookEntry.GetTimestamp() != null && logbookEntry.GetTimezone() != null)
            {
                tResultDate = TelvimexUtility.FormatTheDate(logbookEntry.GetTimestamp(), logbookEntry.GetTimezone());
            }

            decimal? bgValue = GetBgValue(logbookEntry);
            // GetBgValue returns 0 for a missing BG or a missing value, and zero is written with
            // HasValue N. Any other value reaches GetHasValue with a value and gives Y. For
            // example, 0 gives N and 6.2 gives Y.
            var tHasValue = bgValue.HasValue && bgValue.Value.Equals(0m) ? e_YesNoType.N : GetHasValue(bgValue);
            var tResultComment = GetResultComment(logbookEntry, change);
            // Update is ALWAYS false unless this logbook entry is an update to an existing entry
            var isAnnotatedFlag = e_YesNoType.N;
            // Only update sends mark the result as annotated.
            if (updateFlag)
            {
                isAnnotatedFlag = e_YesNoType.Y;
            }
            // IsEdited is Y only for a manual entry in an update; device readings never count as
            // edited.
            var editedFlag = GetIsEditedFlag(logbookEntry.GetIsManual(), updateFlag);

            string deviceIdentity = null;
            // Manual entries are tagged as manual input with no device identity. Meter readings
            // get the meter source type and, when both model and serial are known, an identity of
            // the two joined by a slash. For example, model M and serial 123 give M/123.
            var tDataSourceType = new et_DataSourceType
                                  {
                                      TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual
                                  };

            if (!logbookEntry.GetIsManual())
            {
                tDataSourceType = new et_DataSourceType
                                  {
                                      TypeKey = e_DataSourceType.cdfdsrcdeviceimbgmeter
                                  };

                if (logbookEntry.GetDeviceModelNumber() != null && logbookEntry.GetDeviceSerialNumber() != null)
                {
                    deviceIdentity = logbookEntry.GetDeviceModelNumber() + "/" + logbookEntry.GetDeviceSerialNumber();
                }
            }

            // These three are built before the check below, because their emptiness decides
            // whether a BG result is written at all.
            IEnumerable<rt_ResultQualifier> resultQualifiers = GetResultQualifiers(logbookEntry);

            IEnumerable<t_Result> relatedResults = GetRelatedResults(logbookEntry, change, updateFlag);
            IEnumerable<t_PatientEvent> patientEvents = GetPatientEvents(logbookEntry, change, updateFlag);

            var resultsList = new List<t_Result>();

            // The BG result is written when the entry has a BG object or any qualifier, related
            // result or exercise event. An entry holding only weight or blood pressure skips it
            // and still yields those results below.
            if (OneOrMoreParametersHasData(resultQualifiers, relatedResults, patientEvents, logbookEntry.GetBg()))
            {
                // bgValue always has a value here because GetBgValue falls back to 0, so reading
                // .Value inside the initializer cannot fail.
                var tResult = new t_Result
                                  {
                                      ResultType = tResultType,
                                      ResultDate = tResultDate,
                                      DataValue = bgValue.Value,
                                      AddOnValueSpecified = false,
                                      DurationSpecified = false,
                                      SlotID = null,
                                      HasValue = tHasValue,
                                      IsAnnotated = isAnnotatedFlag,
                                      IsEdited = editedFlag,
                                      DataSourceType = tDataSourceType,
                                      DataSourceIdentity = deviceIdentity,
                                      ResultQualifiers = resultQualifiers.ToArray(),
                                      DataType = dataType,
                                      RelatedResults = relatedResults.Any() ? relatedResults.ToArray() : null,
                                      ResultComment = tResultComment,
                                      AdministeredMedication = null,
                                      PatientEvents = patientEvents.ToArray(),
                                      VisitNote = null,
                                      Root = rootInfo,
                                      Extension = extension,
                                      Change = change,
                                      ChangeSpecified = true
                                  };
                resultsList.Add(tResult);
            }
            // Blood pressure comes back as one systolic result with the diastolic result nested
            // inside it, or as null.
            var bloodPressureResult = GetBloodPressureResult(logbookEntry, change, updateFlag);
            if (bloodPressureResult != null)
            {
                resultsList.Add(bloodPressureResult);
            }

            // Weight is appended last, or skipped when the entry has none.
            var weightResult = GetWeightResult(logbookEntry, change, updateFlag);
            if (weightResult != null)
            {
                resultsList.Add(weightResult);
            }
            return resultsList;
        }

        /// <summary>
        /// Returns the BG value, or 0 when the entry has no BG object or the value is missing. It
        /// never returns null.
        /// </summary>
        private decimal? GetBgValue(LogBookEntryWebItem logbookEntry)
        {
            decimal? bgValue = 0.0m;

            if (logbookEntry.GetBg() != null)
            {
                decimal? val = logbookEntry.GetBg().GetBgValue();
                bgValue = val.HasValue ? val.GetValueOrDefault() : 0.0m;
            }

            return bgValue;
        }

        /// <summary>
        /// Only nullability counts: any value present, zero included, gives Y. Callers passing a
        /// plain decimal therefore always get Y.
        /// </summary>
        private e_YesNoType GetHasValue(decimal? value)
        {
            return (!value.HasValue) ? e_YesNoType.N : e_YesNoType.Y;
        }

        /// <summary>
        /// Same rule for double values.
        /// </summary>
        private e_YesNoType GetHasValue(double? value)
        {
            return (!value.HasValue) ? e_YesNoType.N : e_YesNoType.Y;
        }

        /// <summary>
        /// Turns the entry's notes into a comment record that uses the notes' own UUID as its
        /// Extension. Without notes there is no comment.
        /// </summary>
        private et_ResultComment GetResultComment(LogBookEntryWebItem logbookEntry, e_SyncChangeType change)
        {
            et_ResultComment comment = null;
            if (logbookEntry.GetNotes() != null)
            {
                comment = new et_ResultComment
                          {
                              CommentText = logbookEntry.GetNotes().GetNotes(),
                              Root = GetRootInfo(),
                              Extension = logbookEntry.GetNotes().GetUuid(),
                              Change = change,
                              ChangeSpecified = true
                          };
                Logger.Log(_tag,
                                 "logbookEntry.GetNotes().GetUuid() :" + logbookEntry.GetNotes().GetUuid());
            }

            return comment;
        }

        /// <summary>
        /// Y only when both are true, that is, an update of a manually entered value. The four
        /// cases (update, manual), (update, device), (new, manual) and (new, device) give Y, N, N
        /// and N.
        /// </summary>
        private e_YesNoType GetIsEditedFlag(bool isManual, bool updateFlag)
        {
            return (updateFlag && isManual) ? e_YesNoType.Y : e_YesNoType.N;
        }

        /// <summary>
        /// Qualifiers are collected in a fixed order: meal size, then the BG-related ones, then
        /// health states. Each step appends to the same list.
        /// </summary>
        private IEnumerable<rt_ResultQualifier> GetResultQualifiers(LogBookEntryWebItem logbookEntry)
        {
            var resultQualifierList = new List<rt_ResultQualifier>();
            if (logbookEntry.GetMeal() != null)
            {
                GetMealResultQualifier(logbookEntry, resultQualifierList);
            }

            if (logbookEntry.GetBg() != null)
            {
                GetBgResultQualifiers(logbookEntry, resultQualifierList);
            }

            if (logbookEntry.GetHealthStatus() != null)
            {
                GetHealthStateResultQualifier(logbookEntry, resultQualifierList);
            }

            return resultQualifierList;
        }

        /// <summary>
        /// Adds a meal-size qualifier only when a size is set. Carbs and calories are handled as
        /// related results instead.
        /// </summary>
        private void GetMealResultQualifier(LogBookEntryWebItem logbookEntry,
                                            List<rt_ResultQualifier> resultQualifierList)
        {
            MealWebItem meal = logbookEntry.GetMeal();
            if (meal.GetMealSize() != null)
            {
                var resultQualifier = new rt_ResultQualifier
                                      {
                                          Item = ConvertMealSize(meal.GetMealSize())
                                      };
                resultQualifierList.Add(resultQualifier);
            }
        }

        /// <summary>
        /// Maps meal sizes by their string Value(), and the map is rebuilt on every call. A size
        /// whose value is not one of the four keys throws KeyNotFoundException.
        /// </summary>
        private e_ResultQualifier ConvertMealSize(MealWebItem.EMealSize mealSize)
        {
            var mealSizeMap = new Dictionary<string, e_ResultQualifier>
                              {
                                  {
                                      MealWebItem.EMealSize.Large.Value(), e_ResultQualifier.cdfresqstatemeallarge
                                  },
                                  {
                                      MealWebItem.EMealSize.Medium.Value(), e_ResultQualifier.cdfresqstatemealmedium
                                  },
                                  {
                                      MealWebItem.EMealSize.Small.Value(), e_ResultQualifier.cdfresqstatemealsmall
                                  },
                                  {
                                      MealWebItem.EMealSize.None.Value(), e_ResultQualifier.cdfresqstatemealnone
                                  }
                              };

            return mealSizeMap[mealSize.Value()];
        }

        /// <summary>
        /// Appends BG qualifiers in this order: BG event, energy level, emotional state, Hi/Lo
        /// indicator, then control markers.
        /// </summary>
        private void GetBgResultQualifiers(LogBookEntryWebItem logbookEntry,
                                           List<rt_ResultQualifier> resultQualifierList)
        {
            BG bg = logbookEntry.GetBg();
            if (bg.GetBgEvent() != null)
            {
                resultQualifierList.Add(new rt_ResultQualifier {Item = bg.GetBgEvent().Value});
            }

            if (bg.GetEnergyLevel() != null)
            {
                resultQualifierList.Add(new rt_ResultQualifier {Item = bg.GetEnergyLevel().Value});
            }

            string emotionalState = null;
            if (bg.GetEmotionalState() != null)
            {
                emotionalState = bg.GetEmotionalState().Value();
            }

            if (emotionalState != null)
            {
                rt_ResultQualifier resultQualifier = GetEmotionalStateQualifier(emotionalState);
                resultQualifierList.Add(resultQualifier);
            }

            // The None indicator adds nothing. ConvertIndicator knows only Hi and Lo, so any other
            // value would throw KeyNotFoundException there.
            if (
                logbookEntry.GetIndicator() != null &&
                logbookEntry.GetIndicator() != EIndicator.None)
            {
                resultQualifierList.Add(new rt_ResultQualifier {Item = ConvertIndicator(logbookEntry.GetIndicator())});
            }

            GetBgControl(bg, resultQualifierList);
        }

        /// <summary>
        /// Hi maps to the above-range flag and Lo maps to the below-range flag.
        /// </summary>
        private e_ResultQualifier ConvertIndicator(EIndicator indicator)
        {
            var indicatorMap = new Dictionary<string, e_ResultQualifier>
                               {
                                   {
                                       EIndicator.Hi.Value(),
                                       e_ResultQualifier.cdfresqresultflagrangeabove
                                   },
                                   {
                                       EIndicator.Lo.Value(),
                                       e_ResultQualifier.cdfresqresultflagrangebelow
                                   }
                               };

            return indicatorMap[indicator.Value()];
        }

        /// <summary>
        /// Returns a reference to the state's GUID and records one definition per trimmed state
        /// within the call. States not found in the lookup map get a null GUID, both in the
        /// definition and in the reference; no GUID is generated for them. The definition's
        /// CustomName keeps the untrimmed text.
        /// </summary>
        private rt_ResultQualifier GetEmotionalStateQualifier(string emotionalState)
        {
            string guid = null;
            // The presence check and the lookup both use the trimmed key.
            if (_emotionalStateMap.ContainsKey(emotionalState.Trim()))
            {
                guid = _emotionalStateMap[emotionalState.Trim()];
            }

            // A state with and without trailing spaces shares one definition. For example, 'Calm'
            // and 'Calm ' add a single definition, named with whichever text was seen first.
            if (!_resultQualifierDefinitionsEmotionMap.ContainsKey(emotionalState.Trim()))
            {
                var resultQualifier = new t_ResultQualifier()
                                      {
                                          GlobalUID = guid,
                                          CustomName = emotionalState,
                                          ResultQualifierType = new et_ResultQualifierType
                                                                {
                                                                    TypeKey = e_ResultQualifierType.cdfrqtypestateemotional
                                                                }
                                      };
                _resultQualifierDefinitions.Add(resultQualifier);
                _resultQualifierDefinitionsEmotionMap[emotionalState.Trim()] = guid;
            }

            return new rt_ResultQualifier {Item = guid};
        }

        /// <summary>
        /// Any control indicator other than None adds the control qualifier. A control level other
        /// than plain Control also adds a device-event definition, whose GlobalUID and reference
        /// both use the indicator's Value(). No de-duplication map is consulted here, so each such
        /// entry appends its own definition.
        /// </summary>
        private void GetBgControl(BG bg, List<rt_ResultQualifier> resultQualifierList)
        {
            EControlIndicator localIndicator = bg.GetControlIndicator();
            if (localIndicator != null && localIndicator != EControlIndicator.None)
            {
                string localIndicatorAsString = GetControlString(localIndicator);
                var itemA = new rt_ResultQualifier {Item = e_ResultQualifier.cdfresqcontrolL};
                resultQualifierList.Add(itemA);

                if (bg.GetControlIndicator() != EControlIndicator.Control)
                {
                    var tResultQualifier = new t_ResultQualifier
                                           {
                                               GlobalUID = localIndicator.Value(),
                                               CustomName = localIndicatorAsString,
                                               ResultQualifierType = new et_ResultQualifierType
                                                                     {
                                                                         TypeKey =
                                                                             e_ResultQualifierType
                                                                             .cdfrqtypedeviceevent
                                                                     }
                                           };
                    _resultQualifierDefinitions.Add(tResultQualifier);

                    itemA = new rt_ResultQualifier {Item = bg.GetControlIndicator().Value()};
                    resultQualifierList.Add(itemA);
                }
            }
        }

        /// <summary>
        /// Display names for control indicators. Plain Control uses its Value(), the three levels
        /// use fixed labels, and anything else yields null.
        /// </summary>
        private string GetControlString(EControlIndicator localIndicator)
        {
            string localIndicatorAsString = null;
            if (localIndicator == EControlIndicator.Control)
            {
                localIndicatorAsString = localIndicator.Value();
            }
            else if (localIndicator == EControlIndicator.ControlLevel1)
            {
                localIndicatorAsString = "Control Level 1";
            }
            else if (localIndicator == EControlIndicator.ControlLevel2)
            {
                localIndicatorAsString = "Control Level 2";
            }
            else if (localIndicator == EControlIndicator.ControlLevel3)
            {
                localIndicatorAsString = "Control Level 3";
            }

            return localIndicatorAsString;
        }
        
        private rt_ResultQualifier GetHealthStateQualifier(string healthState)
        {
            string guid;
            // A known health state uses its fixed GUID. An unknown one gets a deterministic,
            // case-insensitive GUID from its text, so the same text always maps to the same ID.
            // The lookup uses the trimmed text, like the check above it.
            if (_healthStateMap.ContainsKey(healthState.Trim()))
            {
                guid = _healthStateMap[healthState.Trim()];
            }
            else
            {
// ReSharper disable once SuggestVarOrType_BuiltInTypes
                guid = DeterministicGuid.NewGuidIgnoreCase(TelvimexUtility.HealthStateNamespaceId, healthState)
                                        .ToString("N").ToUpperInvariant();
                // The generated GUID is stored under the text as given, in a map kept for the life
                // of the instance. A later request reuses it without generating it again.
                _healthStateMap[healthState] = guid;
            }

            // One definition per trimmed health state per call; the CustomName keeps the text as
            // given.
            if (!_resultQualifierDefinitionsMap.ContainsKey(healthState.Trim()))
            {
                var resultQualifier = new t_ResultQualifier
                                      {
                                          GlobalUID = guid,
                                          CustomName = healthState,
                                          ResultQualifierType =
                                              new et_ResultQualifierType
                                              {
                                                  TypeKey = e_ResultQualifierType.cdfrqtypestatehealth
                                              }
                                      };
                _resultQualifierDefinitions.Add(resultQualifier);
                _resultQualifierDefinitionsMap[healthState.Trim()] = guid;
            }

            return new rt_ResultQualifier {Item = guid};
        }

        /// <summary>
        /// Turns each non-null health state of the entry into a qualifier and skips null states.
        /// The list itself is non-null here because GetResultQualifiers checks it first.
        /// </summary>
        private void GetHealthStateResultQualifier(LogBookEntryWebItem logbookEntry,
                                                   List<rt_ResultQualifier> resultQualifierList)
        {
            var healthStatus = logbookEntry.GetHealthStatus();

            for (int i = 0; i < healthStatus.Count; i++)
            {
                string healthState = healthStatus[i].GetHealthStatus();
                if (healthState != null)
                {
                    rt_ResultQualifier resultQualifier = GetHealthStateQualifier(healthState);
                    resultQualifierList.Add(resultQualifier);
                }
            }
        }

        /// <summary>
        /// Builds the meal's carbs or calories result; any other measure type returns null and adds
        /// nothing. The meal UUID is first overwritten with the entry UUID, so this result shares
        /// its Extension with the entry's BG result.
        /// </summary>
        private t_Result GetMealRelatedResult(LogBookEntryWebItem logbookEntry,
                                              et_ResultType resultType,
                                              e_SyncChangeType change,
                                              t_DateTime resultDate, bool updateFlag)
        {
            MealWebItem meal = logbookEntry.GetMeal();

            meal.SetUuid(logbookEntry.GetUuid());

            rt_DataType dataType;
            // The initial -1 never reaches the output, because both switch cases assign the value
            // and the default case returns.
            decimal dataValue = -1m;
            switch (meal.GetmType())
            {
                case MealWebItem.EMealMeasureType.CARBS:
                    dataType = new rt_DataType {Item = e_DataType.cdfdatcarbohydrates};
                    dataValue = meal.GetCarbs();
                    break;
                case MealWebItem.EMealMeasureType.CALORIES:
                    dataType = new rt_DataType {Item = e_DataType.cdfdatmealenergy};
                    dataValue = meal.GetCalories();
                    break;
                default:
                    return null;
            }

            var editedFlag = e_YesNoType.N;
            editedFlag = GetIsEditedFlag(logbookEntry.GetIsManual(), updateFlag);

            // Meal results are never marked as annotated, even in an update.
            var isAnnotatedFlag = e_YesNoType.N;

            // dataValue is a plain decimal, so HasValue is always Y here, including for 0 carbs.
            e_YesNoType hasValue = GetHasValue(dataValue);

            et_DataSourceType dataSourceType;
            string sourceEntity = null;
            if (logbookEntry.GetIsManual())
            {
                dataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual};
            }
            else
            {
                dataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimbgmeter};
                if (logbookEntry.GetDeviceModelNumber() != null && logbookEntry.GetDeviceSerialNumber() != null)
                {
                    sourceEntity = logbookEntry.GetDeviceModelNumber() + "/" + logbookEntry.GetDeviceSerialNumber();
                }
            }

            var result = new t_Result
                         {
                             ResultType = resultType,
                             ResultDate = resultDate,
                             DataValue = dataValue,
                             AddOnValueSpecified = false,
                             DurationSpecified = false,
                             SlotID = null,
                             HasValue = hasValue,
                             IsAnnotated = isAnnotatedFlag,
                             IsEdited = editedFlag,
                             DataSourceType = dataSourceType,
                             DataSourceIdentity = sourceEntity,
                             ResultQualifiers = null,
                             DataType = dataType,
                             RelatedResults = null,
                             ResultComment = null,
                             AdministeredMedication = null,
                             PatientEvents = null,
                             VisitNote = null,
                             Root = GetRootInfo(),
                             Extension = meal.GetUuid(),
                             Change = change,
                             ChangeSpecified = true
                         };
            return result;
        }

        /// <summary>
        /// Collects the BG result's related results in this order: meal, insulin, then up to four
        /// advice results. The meal and insulin builders share one date, formatted only when both
        /// the timestamp and the time zone exist.
        /// </summary>
        private IEnumerable<t_Result> GetRelatedResults(LogBookEntryWebItem logbookEntry, e_SyncChangeType change, bool updateFlag)
        {
            var list = new List<t_Result>();
            t_DateTime resultDate = null;

            if (logbookEntry.GetTimestamp() != null && logbookEntry.GetTimezone() != null)
            {
                resultDate = TelvimexUtility.FormatTheDate(logbookEntry.GetTimestamp(), logbookEntry.GetTimezone());
            }

            var resultType = new et_ResultType
                             {
                                 TypeKey = e_ResultType.cdfresmeasurement
                             };

            if (logbookEntry.GetMeal() != null)
            {
                t_Result mealResult;
                // A meal with an unhandled measure type yields null and is left out.
                if ((mealResult = GetMealRelatedResult(logbookEntry, resultType, change, resultDate, updateFlag)) != null)
                {
                    Logger.Log(_tag, "ADDING MEAL RESULT");
                    list.Add(mealResult);
                }
            }

            if (logbookEntry.GetInsulin() != null)
            {
                Logger.Log(_tag, "ADDING insulin RESULT");
                // Insulin is always added when present; GetInsulinRelatedResult never returns
                // null.
                list.Add(GetInsulinRelatedResult(logbookEntry, resultType, change, resultDate, updateFlag));
            }

            // Advice-Info
            AddRelatedResultsFromAdviceInfo(logbookEntry, list, change);

            return list;
        }

        /// <summary>
        /// Adds advice results for bolus correction, meal bolus, total bolus and advised
        /// carbohydrates, in that order, each only when present. Each component's UUID is
        /// overwritten with the entry UUID before its result is built, so all advice results of one
        /// entry share the same Extension.
        /// </summary>
        private void AddRelatedResultsFromAdviceInfo(
            LogBookEntryWebItem logbookEntry,
            IList<t_Result> relResults,
            e_SyncChangeType change)
        {
            et_DataSourceType tDataSourceType;
            string deviceIdentity = null;
            if (logbookEntry.GetIsManual())
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual};
            }
            else
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimbgmeter};
                if (logbookEntry.GetDeviceModelNumber() != null && logbookEntry.GetDeviceSerialNumber() != null)
                {
                    deviceIdentity = logbookEntry.GetDeviceModelNumber() + "/" + logbookEntry.GetDeviceSerialNumber();
                }
            }

            // Advice-Info
            if (logbookEntry.GetAdviceInformation() != null)
            {
                AdviceInformation adviceInformation = logbookEntry.GetAdviceInformation();

                DateTimeWrapper timeStamp = logbookEntry.GetTimestamp();
                TimeZoneId timeZone = logbookEntry.GetTimezone();

                if (adviceInformation.GetBgCorrectBolus() != null)
                {
                    BGCorrectBolus bgCorrectBolus = adviceInformation.GetBgCorrectBolus();
                    bgCorrectBolus.SetUuid(logbookEntry.GetUuid());
                    // Each advice result carries its own kind as the first qualifier, followed by
                    // the bolus type and the action where they are given.
                    t_Result result = GetResultForAdviceInfo(timeStamp,
                                                             bgCorrectBolus.GetDataValue(),
                                                             e_DataType.cdfdatinsulindose,
                                                             e_ResultQualifier.cdfresqadviceboluscorrection,
                                                             bgCorrectBolus.GetBolusType(),
                                                             null,
                                                             bgCorrectBolus.GetUuid(),
                                                             change,
                                                             tDataSourceType,
                                                             deviceIdentity,
                                                             timeZone);
                    relResults.Add(result);
                }

                if (adviceInformation.GetMealCorrectionBolus() != null)
                {
                    MealCorrectionBolus mealCorrectionBolus = adviceInformation.GetMealCorrectionBolus();
                    mealCorrectionBolus.SetUuid(logbookEntry.GetUuid());
                    t_Result result = GetResultForAdviceInfo(timeStamp,
                                                             mealCorrectionBolus.GetDataValue(),
                                                             e_DataType.cdfdatinsulindose,
                                                             e_ResultQualifier.cdfresqadvicebolusmeal,
                                                             mealCorrectionBolus.GetBolusType(),
                                                             null,
                                                             mealCorrectionBolus.GetUuid(),
                                                             change,
                                                             tDataSourceType,
                                                             deviceIdentity,
                                                             timeZone);
                    relResults.Add(result);
                }

                if (adviceInformation.GetTotalAdvicedBolus() != null)
                {
                    TotalAdvicedBolus totalAdvicedBolus = adviceInformation.GetTotalAdvicedBolus();
                    totalAdvicedBolus.SetUuid(logbookEntry.GetUuid());
                    t_Result result = GetResultForAdviceInfo(timeStamp,
                                                             totalAdvicedBolus.GetDataValue(),
                                                             e_DataType.cdfdatinsulindose,
                                                             e_ResultQualifier.cdfresqadvicetotal,
                                                             totalAdvicedBolus.GetBolusType(),
                                                             totalAdvicedBolus.GetAction(),
                                                             totalAdvicedBolus.GetUuid(),
                                                             change,
                                                             tDataSourceType,
                                                             deviceIdentity,
                                                             timeZone);

                    // The total advice gets extra qualifiers after the generic ones: the advice
                    // type, and the FMDBA meal type only when the advice type is FMDBA. For FMDBA
                    // with a meal type, the list reads: total, bolus type, action if any, FMDBA,
                    // meal type.
                    var qualifierList = result.ResultQualifiers.ToList();
                    qualifierList.Add(new rt_ResultQualifier {Item = adviceInformation.GetBolusAdviceType()});
                    if (adviceInformation.GetFmdbaMealType() != null &&
                        adviceInformation.GetBolusAdviceType() == e_ResultQualifier.cdfresqadvicetypefmdba)
                    {
                        qualifierList.Add(new rt_ResultQualifier {Item = adviceInformation.GetFmdbaMealType()});
                    }

                    result.ResultQualifiers = qualifierList.ToArray();
                    relResults.Add(result);
                }

                if (adviceInformation.GetAdvicedCarbohydrates() != null)
                {
                    AdvicedCarbohydrates advicedCarbohydrates = adviceInformation.GetAdvicedCarbohydrates();
                    advicedCarbohydrates.SetUuid(logbookEntry.GetUuid());
                    // Carbohydrate advice has no bolus type, and its action comes from
                    // GetBolusAction.
                    t_Result result = GetResultForAdviceInfo(timeStamp,
                                                             advicedCarbohydrates.GetDataValue(),
                                                             e_DataType.cdfdatcarbohydrates,
                                                             e_ResultQualifier.cdfresqadvicecarbs,
                                                             null,
                                                             advicedCarbohydrates.GetBolusAction(),
                                                             advicedCarbohydrates.GetUuid(),
                                                             change,
                                                             tDataSourceType,
                                                             deviceIdentity,
                                                             timeZone);

                    relResults.Add(result);
                }
            }          
        }

        /// <summary>
        /// Builds one advice result. The value text is parsed with decimal.Parse in the current
        /// culture. Text that does not parse throws FormatException and a null string throws
        /// ArgumentNullException; either one aborts the whole conversion.
        /// </summary>
        private t_Result GetResultForAdviceInfo(DateTimeWrapper timeStamp,
                                                string dataValue,
                                                e_DataType dataTypeString,
                                                e_ResultQualifier qualifierString,
                                                e_ResultQualifier? bolusType,
                                                e_ResultQualifier? bolusAction,
                                                string extension,
                                                e_SyncChangeType change,
                                                et_DataSourceType dataSourceType, string dataSourceIdentity, TimeZoneId timeZone)
        {
            var tResultType = new et_ResultType
                              {
                                  TypeKey = e_ResultType.cdfresadvice
                              };

            t_DateTime tResultDate = TelvimexUtility.FormatTheDate(timeStamp, timeZone);

            var tDataType = new rt_DataType
                            {
                                Item = dataTypeString
                            };

            var tDataValue = decimal.Parse(dataValue);
            // A parsed value is never null, so HasValue is Y even for 0.
            e_YesNoType tHasValue = GetHasValue(tDataValue);
            // IsEdited and IsAnnotated are always N for advice results, whether or not this is an
            // update.
            var tHasReminder = e_YesNoType.N;
            var isAnnotated = e_YesNoType.N;

            var qualifierList = new List<rt_ResultQualifier>();
            // The qualifier order is fixed: advice kind, then bolus type, then bolus action.
            qualifierList.Add(new rt_ResultQualifier {Item = qualifierString});

            if (bolusType != null)
            {
                qualifierList.Add(new rt_ResultQualifier {Item = bolusType.Value});
            }
            if (bolusAction != null)
            {
                qualifierList.Add(new rt_ResultQualifier {Item = bolusAction.Value});
            }
            
            var rQualifierListCopy = new List<rt_ResultQualifier>(qualifierList);
            var result = new t_Result
                         {
                             ResultType = tResultType,
                             ResultDate = tResultDate,
                             DataValue = tDataValue,
                             AddOnValueSpecified = false,
                             DurationSpecified = false,
                             SlotID = null,
                             HasValue = tHasValue,
                             IsAnnotated = isAnnotated,
                             IsEdited = tHasReminder,
                             DataSourceType = dataSourceType,
                             DataSourceIdentity = dataSourceIdentity,
                             ResultQualifiers = rQualifierListCopy.ToArray(),
                             DataType = tDataType,
                             RelatedResults = null,
                             ResultComment = null,
                             AdministeredMedication = null,
                             PatientEvents = null,
                             VisitNote = null,
                             Root = GetRootInfo(),
                             Extension = extension,
                             Change = change,
                             ChangeSpecified = true
                         };
            return result;
        }

        /// <summary>
        /// Builds the insulin dose result with its slot and administered medication. IsAnnotated
        /// stays N even in an update, while IsEdited follows the manual-and-update rule. HasValue
        /// is always Y because the dose is a plain decimal.
        /// </summary>
        private t_Result GetInsulinRelatedResult(LogBookEntryWebItem logbookEntry,
                                                 et_ResultType resultType,
                                                 e_SyncChangeType change,
                                                 t_DateTime resultDate,
                                                 bool updateFlag)
        {
            InsulinWebItem insulin = logbookEntry.GetInsulin();
            var tDataType = new rt_DataType
                            {
                                Item = e_DataType.cdfdatinsulindose
                            };

            decimal tDataValue = insulin.GetInsulinDose();

            et_DataSourceType tDataSourceType;
            e_YesNoType tHasValue = e_YesNoType.N;
            e_YesNoType isAnnotatedFlag = e_YesNoType.N;
            e_YesNoType tAnnotatedFlag = e_YesNoType.N;

            tHasValue = GetHasValue(tDataValue);
            tAnnotatedFlag = GetIsEditedFlag(logbookEntry.GetIsManual(), updateFlag);

            var tSlotID = new et_SlotType
                          {
                              TypeKey = insulin.GetInsulinSlot()
                          };

            // Null when no predefined medication is set; the result then has no administered
            // medication.
            rt_Medication tAdministeredMed = GetAdminMedications(insulin);
            string deviceString = null;

            if (logbookEntry.GetIsManual())
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual};
            }
            else
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimbgmeter};
                if (logbookEntry.GetDeviceModelNumber() != null && logbookEntry.GetDeviceSerialNumber() != null)
                {
                    deviceString = logbookEntry.GetDeviceModelNumber() + "/" + logbookEntry.GetDeviceSerialNumber();
                }
            }

            var tResult = new t_Result
                          {
                              ResultType = resultType,
                              ResultDate = resultDate,
                              DataValue = tDataValue,
                              AddOnValueSpecified = false,
                              DurationSpecified = false,
                              SlotID = tSlotID,
                              HasValue = tHasValue,
                              IsAnnotated = isAnnotatedFlag,
                              IsEdited = tAnnotatedFlag,
                              DataSourceType = tDataSourceType,
                              DataSourceIdentity = deviceString,
                              ResultQualifiers = null,
                              DataType = tDataType,
                              RelatedResults = null,
                              ResultComment = null,
                              AdministeredMedication = tAdministeredMed,
                              PatientEvents = null,
                              VisitNote = null,
                              Root = GetRootInfo(),
                              Extension = insulin.GetUuid(),
                              Change = change,
                              ChangeSpecified = true
                          };
            return tResult;
        }

        /// <summary>
        /// Returns a reference to the insulin's medication UUID when a predefined medication name
        /// is set, and null otherwise. The name, not the UUID, is the de-duplication key. So a
        /// second insulin with the same name but a different UUID still gets a reference to its own
        /// UUID, while only the first definition is written.
        /// </summary>
        private rt_Medication GetAdminMedications(InsulinWebItem insulin)
        {
            rt_Medication tAdministeredMed = null;

            if (insulin.GetPredefinedMedications() != null)
            {
                string medUuid = insulin.GetMedicationUuid();
                string medDefinitions = insulin.GetPredefinedMedications();
                tAdministeredMed = new rt_Medication {Item = medUuid};
                var e = new et_MedicationClassType
                {
                    TypeKey = insulin.GetMedicationClassType()
                };

                if (!_medicationDefinationMap.ContainsKey(medDefinitions))
                {
                    var t = new t_Medication(){
                                    GlobalUID = medUuid,
                                    MedicationName = medDefinitions,
                                    IsInsulin = e_YesNoType.Y,
                                    MedicationClassType = e
                                };

                    _medicationDefinitions.Add(t);
                    _medicationDefinationMap[medDefinitions] = medUuid;
                }
            }

            return tAdministeredMed;
        }

        /// <summary>
        /// Builds the entry's exercise event, the only kind of event produced here. An entry
        /// without exercise yields an empty list.
        /// </summary>
        private IEnumerable<t_PatientEvent> GetPatientEvents(LogBookEntryWebItem logbookEntry,
                                                             e_SyncChangeType change, bool updateFlag)
        {
            var patientEvents = new List<t_PatientEvent>();

            string deviceIdentity = null;
            var tDataSourceType = new et_DataSourceType
                                  {
                                      TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual
                                  };
            var tEventDateTime = e_YesNoType.N;
            tEventDateTime = GetIsEditedFlag(logbookEntry.GetIsManual(), updateFlag);


            if (logbookEntry.GetIsManual())
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual};
            }
            else
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimbgmeter};

                if (logbookEntry.GetDeviceModelNumber() != null && logbookEntry.GetDeviceSerialNumber() != null)
                {
                    deviceIdentity = logbookEntry.GetDeviceModelNumber() + "/" + logbookEntry.GetDeviceSerialNumber();
                }
            }

            // Without both a timestamp and a time zone, the event date stays DateTime.MinValue.
            DateTime dateTime = DateTime.MinValue;
            if (logbookEntry.GetTimestamp() != null && logbookEntry.GetTimezone() != null)
            {
                dateTime = TelvimexUtility.FormatTheDateWithTimeZone(logbookEntry.GetTimestamp(),
                                                                  logbookEntry.GetTimezone());
            }

            if (logbookEntry.GetExercise() != null)
            {
                Exercise exercise = logbookEntry.GetExercise();
                string exerciseString = exercise.GetExerciseTitle();

                // The exercise UUID is replaced by the entry UUID before it is used as the
                // Extension.
                exercise.SetUuid(logbookEntry.GetUuid());

                // A missing duration is written as 0 with DurationSpecified false, so the
                // serializer omits it. An explicit 0 is still written.
                var duration = exercise.GetDuration() ?? 0;
                e_YesNoType reminder = e_YesNoType.N;
                var eventType = new rt_EventType
                                {
                                    Item = e_EventType.cdfevtexercise
                                };

                // Building the qualifiers also registers exercise definitions in the shared lists.
                IEnumerable<rt_EventQualifier> eventQualifierString = GetEventQulaifiers(exercise);

                var tPatientEvent = new t_PatientEvent
                                    {
                                        EventDate = dateTime,
                                        Duration = duration,
                                        DurationSpecified = exercise.GetDuration() != null,
                                        HasReminder = reminder,
                                        IsAnnotated = e_YesNoType.N,
                                        IsEdited = tEventDateTime,
                                        DataSourceType = tDataSourceType,
                                        DataSourceIdentity = deviceIdentity,
                                        EventType = eventType,
                                        EventAttributes = null,
                                        EventQualifiers = eventQualifierString.ToArray(),
                                        PrescribedMedication = null,
                                        Recurrence = null,
                                        VisitNote = null,
                                        Root = GetRootInfo(),
                                        Extension = exercise.GetUuid(),
                                        Change = change,
                                        ChangeSpecified = true
                                    };
                patientEvents.Add(tPatientEvent);
            }

            return patientEvents;
        }

        /// <summary>
        /// True when at least one source has data, or when the entry has a BG object even if its
        /// value is missing.
        /// </summary>
        private bool OneOrMoreParametersHasData(IEnumerable<rt_ResultQualifier> resultQualifiers,
                                                IEnumerable<t_Result> relatedResults,
                                                IEnumerable<t_PatientEvent> patientEvents,
                                                BG bg)
        {
            return resultQualifiers.Any() || relatedResults.Any() || patientEvents.Any() || bg != null;
        }
        /// <summary>
        /// Builds blood pressure as one systolic result whose RelatedResults holds the diastolic
        /// result; each uses its own UUID from the blood pressure item. Returns null when the entry
        /// has no blood pressure.
        /// </summary>
        private t_Result GetBloodPressureResult(LogBookEntryWebItem logbookEntry,
                                                e_SyncChangeType change, bool updateFlag)
        {
            Logger.Log(_tag, "in GetBloodPressureResult");
            t_DateTime dateTime = null;
            e_YesNoType isEditedFlag1 = e_YesNoType.N,
                        isEditedFlag2 = e_YesNoType.N;

            // Both edited flags follow the manual-and-update rule, and IsAnnotated stays N for
            // both results.
            if (updateFlag && logbookEntry.GetIsManual())
                {
                isEditedFlag1 = e_YesNoType.Y;
                isEditedFlag2 = e_YesNoType.Y;
            }
            else
            {
                isEditedFlag1 = e_YesNoType.N;
                isEditedFlag2 = e_YesNoType.N;
            }
            e_YesNoType isAnnotatedFlag1 = e_YesNoType.N;
            e_YesNoType isAnnotatedFlag2 = e_YesNoType.N;

            if (logbookEntry.GetTimestamp() != null && logbookEntry.GetTimezone() != null)
            {
                dateTime = TelvimexUtility.FormatTheDate(logbookEntry.GetTimestamp(), logbookEntry.GetTimezone());
            }


            var resultType = new et_ResultType
                             {
                                 TypeKey = e_ResultType.cdfresmeasurement
                             };

            et_DataSourceType tDataSourceType1;
            string deviceIdentity = null;
            if (logbookEntry.GetIsManual())
            {
                tDataSourceType1 = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual};
            }
            else
            {
                tDataSourceType1 = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimbgmeter};
                if (logbookEntry.GetDeviceModelNumber() != null && logbookEntry.GetDeviceSerialNumber() != null)
                {
                    deviceIdentity = logbookEntry.GetDeviceModelNumber() + "/" + logbookEntry.GetDeviceSerialNumber();
                }
            }


            t_Result tResult = null;
            if (logbookEntry.GetBloodPressure() != null)
            {
                    var tDataType1 = new rt_DataType
                                     {
                                         Item = e_DataType.cdfdatbpsystolic
                                     };

                    decimal tDataValue1 = logbookEntry.GetBloodPressure().GetBloodPressureSystolic();
                    // Plain decimals always give HasValue Y.
                    e_YesNoType tHasValue1 = GetHasValue(tDataValue1);


                    var tDataType2 = new rt_DataType
                                     {
                                         Item = e_DataType.cdfdatbpdiastolic
                                     };

                    decimal tDataValue2 = logbookEntry.GetBloodPressure().GetBloodPressureDiastolic();
                    e_YesNoType tHasValue2 = GetHasValue(tDataValue2);


                    // The two results share one Root lookup.
                    string rootInfo = GetRootInfo();

                    var tResult2 = new t_Result
                                   {
                                       ResultType = resultType,
                                       ResultDate = dateTime,
                                       DataValue = tDataValue2,
                                       AddOnValueSpecified = false,
                                       DurationSpecified = false,
                                       SlotID = null,
                                       HasValue = tHasValue2,
                                       IsAnnotated = isAnnotatedFlag2,
                                       IsEdited = isEditedFlag2,
                                       DataSourceType = tDataSourceType1,
                                       DataSourceIdentity = deviceIdentity,
                                       ResultQualifiers = null,
                                       DataType = tDataType2,
                                       RelatedResults = null,
                                       ResultComment = null,
                                       AdministeredMedication = null,
                                       PatientEvents = null,
                                       VisitNote = null,
                                       Root = rootInfo,
                                       Extension = logbookEntry.GetBloodPressure().GetUuidDiastolic(),
                                       Change = change,
                                       ChangeSpecified = true
                                   };


                    // The systolic result is the one returned and referenced by the logbook
                    // assignment; the diastolic result appears only nested inside it.
                    tResult = new t_Result
                              {
                                  ResultType = resultType,
                                  ResultDate = dateTime,
                                  DataValue = tDataValue1,
                                  AddOnValueSpecified = false,
                                  DurationSpecified = false,
                                  SlotID = null,
                                  HasValue = tHasValue1,
                                  IsAnnotated = isAnnotatedFlag1,
                                  IsEdited = isEditedFlag1,
                                  DataSourceType = tDataSourceType1,
                                  DataSourceIdentity = deviceIdentity,
                                  ResultQualifiers = null,
                                  DataType = tDataType1,
                                  RelatedResults = new[] {tResult2},
                                  ResultComment = null,
                                  AdministeredMedication = null,
                                  PatientEvents = null,
                                  VisitNote = null,
                                  Root = rootInfo,
                                  Extension = logbookEntry.GetBloodPressure().GetUuidSystolic(),
                                  Change = change,
                                  ChangeSpecified = true
                              };
            }

            return tResult;
        }

        /// <summary>
        /// Builds the weight result, or returns null when the entry has no weight. The date, source
        /// and edited flag follow the same rules as the BG result.
        /// </summary>
        private t_Result GetWeightResult(LogBookEntryWebItem logbookEntry,
                                         e_SyncChangeType change, bool updateFlag)
        {
            Logger.Log(_tag, "in weight result");

            t_Result result = null;
            t_DateTime dateTime = null;
            e_YesNoType IsEditedFlag = e_YesNoType.N;

            IsEditedFlag = GetIsEditedFlag(logbookEntry.GetIsManual(), updateFlag);
            
            e_YesNoType isAnnotatedFlag = e_YesNoType.N;
            if (logbookEntry.GetTimestamp() != null && logbookEntry.GetTimezone() != null)
            {
                dateTime = TelvimexUtility.FormatTheDate(logbookEntry.GetTimestamp(), logbookEntry.GetTimezone());
            }


            var resultType = new et_ResultType
                             {
                                 TypeKey = e_ResultType.cdfresmeasurement
                             };

            et_DataSourceType tDataSourceType;
            string deviceIdentity = null;
            if (logbookEntry.GetIsManual())
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual};
            }
            else
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimbgmeter};
                if (logbookEntry.GetDeviceModelNumber() != null && logbookEntry.GetDeviceSerialNumber() != null)
                {
                    deviceIdentity = logbookEntry.GetDeviceModelNumber() + "/" + logbookEntry.GetDeviceSerialNumber();
                }
            }

          
            var dataType = new rt_DataType
                           {
                               Item = e_DataType.cdfdatweight
                           };

            if (logbookEntry.GetWeight() != null)
            {
                decimal weightValue = logbookEntry.GetWeight().GetWeight();
                // HasValue is always Y for the plain decimal weight.
                e_YesNoType tHasValue = GetHasValue(weightValue);
                string rootInfo = GetRootInfo();
                string weightString = logbookEntry.GetWeight().GetUuid();
                result = new t_Result
                         {
                             ResultType = resultType,
                             ResultDate = dateTime,
                             DataValue = weightValue,
                             AddOnValueSpecified = false,
                             DurationSpecified = false,
                             SlotID = null,
                             HasValue = tHasValue,
                             IsAnnotated = isAnnotatedFlag,
                             IsEdited = IsEditedFlag,
                             DataSourceType = tDataSourceType,
                             DataSourceIdentity = deviceIdentity,
                             ResultQualifiers = null,
                             DataType = dataType,
                             RelatedResults = null,
                             ResultComment = null,
                             AdministeredMedication = null,
                             PatientEvents = null,
                             VisitNote = null,
                             Root = rootInfo,
                             Extension = weightString,
                             Change = change,
                             ChangeSpecified = true
                         };
            }

            return result;
        }

        /// <summary>
        /// Builds the exercise qualifiers: the title first, then the intensity unless it equals
        /// None.
        /// </summary>
        private IEnumerable<rt_EventQualifier> GetEventQulaifiers(Exercise exercise)
        {
            var qualifierList = new List<rt_EventQualifier>();
            
            string exerciseString = exercise.GetExerciseTitle();
            if (exerciseString != null)
            {
                rt_EventQualifier qual = GetExerciseQualifier(exerciseString);
                qualifierList.Add(qual);
            }

            if (exercise.GetIntensity() != null)
            {
                if (
                    exercise.GetIntensity().Value() !=
                    LogBookEntryWebItem.EIntensity.None.Value())
                {
                    rt_EventQualifier qual = new rt_EventQualifier
                                             {
                                                 Item = exercise.GetIntensity().Value().Value
                                             };

                    qualifierList.Add(qual);
                }
            }

            return qualifierList;
        }

        private rt_EventQualifier GetExerciseQualifier(string exerciseString)
        {
            string guid;
            // A known exercise type uses its fixed GUID. Any other title gets a deterministic,
            // case-insensitive GUID from its text, cached in the instance map across requests. The
            // lookup uses the trimmed title, like the check.
            if (_exerciseTypeMap.ContainsKey(exerciseString.Trim()))
            {
                guid = _exerciseTypeMap[exerciseString.Trim()];
            }
            else
            {
// ReSharper disable once SuggestVarOrType_BuiltInTypes
                guid = DeterministicGuid.NewGuidIgnoreCase(TelvimexUtility.ExerciseNamespaceId, exerciseString)
                                        .ToString("N").ToUpperInvariant();
                // The generated GUID is cached under the title as given, not trimmed, and stays
                // for later requests.
                _exerciseTypeMap[exerciseString] = guid;
            }

            // One exercise definition per trimmed title per call, named with the title as given.
            if (!_eventQualifierDefinitionsMap.ContainsKey(exerciseString.Trim()))
            {
                var tEventQualifier = new t_EventQualifier
                                      {
                                          GlobalUID = guid,
                                          CustomName = exerciseString,
                                          EventQualifierType = new et_EventQualifierType
                                                               {
                                                                   TypeKey =
                                                                       e_EventQualifierType.cdfevqtexercisetype
                                                               }
                                      };
                _eventQualifierDefinitions.Add(tEventQualifier);
                _eventQualifierDefinitionsMap[exerciseString.Trim()] = guid;
            }

            return new rt_EventQualifier {Item = guid};
        }

        /// <summary>
        /// Top-level patient events, which are appended to the patient element, come only from
        /// medications.
        /// </summary>
        private IList<t_PatientEvent> GetTopPatientEvents(LogBookEntryWebItem logbookEntry,
                                                          e_SyncChangeType change, bool updateFlag)
        {
            return AddMedication(logbookEntry, change, updateFlag);
        }

        /// <summary>
        /// Creates one prescription event per non-null medication of the entry. Each event has a
        /// recurrence of interval 1 that starts at the entry time. It also registers the
        /// medication's definition through AddPatientMedicationQualifier.
        /// </summary>
        private IList<t_PatientEvent> AddMedication(LogBookEntryWebItem logBookEntry,
                                                    e_SyncChangeType change, bool updateFlag)
        {
            var patientEventList = new List<t_PatientEvent>();

            et_DataSourceType tDataSourceType;
            DateTime dateTime = DateTime.MinValue;
            string deviceIdentity = null;

            var tEventDate = e_YesNoType.N;

            if (logBookEntry.GetTimestamp() != null && logBookEntry.GetTimezone() != null)
            {
                dateTime = TelvimexUtility.FormatTheDateWithTimeZone(logBookEntry.GetTimestamp(),
                                                                  logBookEntry.GetTimezone());
            }

            // Same truth table as GetIsEditedFlag: Y only for a manual entry in an update.
            tEventDate = GetIsEditedFlagForBGRelatedResults(logBookEntry.GetIsManual(), updateFlag);

            if (logBookEntry.GetIsManual())
            {
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdeviceimmanual};
            }
            else
            {
                // Meter entries here use the cdfdsrcdevicebgmeter source type, while the result
                // and exercise builders use cdfdsrcdeviceimbgmeter.
                tDataSourceType = new et_DataSourceType {TypeKey = e_DataSourceType.cdfdsrcdevicebgmeter};

                if (logBookEntry.GetDeviceModelNumber() != null && logBookEntry.GetDeviceSerialNumber() != null)
                {
                    deviceIdentity = logBookEntry.GetDeviceModelNumber() + "/" + logBookEntry.GetDeviceSerialNumber();
                }
            }

            if (logBookEntry.GetMedicationDetails() != null)
            {
                var eventType = new rt_EventType
                                {
                                    Item = e_EventType.cdfevtprescription
                                };

                for (int i = 0; i < logBookEntry.GetMedicationDetails().Count; i++)
                {
                    // The recurrence UUID is derived from the entry UUID and the list index, so it
                    // stays the same for the same entry and position. A null medication skips its
                    // event but still uses up its index.
                    string medicationUUID = UUIDGenerator.GenerateRecurrenceUUID(logBookEntry.GetUuid(), i);

                    string rootInfo = GetRootInfo();

                    var tRecurrence = new et_Recurrence
                                      {
                                          Interval = 1,
                                          StartDate = dateTime,
                                          EndDateSpecified = false,
                                          Root = rootInfo,
                                          Extension = medicationUUID,
                                          Change = change,
                                          ChangeSpecified = true
                                      };

                    MedicationWebItem medication = logBookEntry.GetMedicationDetails()[i];
                    if (medication != null)
                    {
                        // Registers the medication definition as a side effect; a null medication
                        // name gives a null PrescribedMedication.
                        rt_Medication medicationQualifier =
                            AddPatientMedicationQualifier(medication.GetMedicationDetails());

                        var patientEvent = new t_PatientEvent
                                           {
                                               EventDate = dateTime,
                                               DurationSpecified = false,
                                               HasReminder = e_YesNoType.N,
                                               IsAnnotated = e_YesNoType.N,
                                               IsEdited = tEventDate,
                                               DataSourceType = tDataSourceType,
                                               DataSourceIdentity = deviceIdentity,
                                               EventType = eventType,
                                               EventAttributes = null,
                                               EventQualifiers = null,
                                               PrescribedMedication = medicationQualifier,
                                               Recurrence = tRecurrence,
                                               VisitNote = null,
                                               Root = rootInfo,
                                               Extension = medication.GetUuid(),
                                               Change = change,
                                               ChangeSpecified = true
                                           };

                        patientEventList.Add(patientEvent);
                    }
                }
            }

            return patientEventList;
        }
        
        private e_YesNoType GetIsEditedFlagForBGRelatedResults(bool isManual, bool updateFlag)
        {
            e_YesNoType tIsEditedFlag;
            if ((updateFlag && isManual))
            {
                tIsEditedFlag = e_YesNoType.Y;
            }
            else
            {
                tIsEditedFlag = e_YesNoType.N;
            }
            return tIsEditedFlag;
        }

        /// <summary>
        /// Maps a medication name to a GUID. A name found in the lookup map uses the GUID found
        /// there. Any other name gets a GUID from DeterministicGuid.NewGuidIgnoreCase, which is
        /// cached in the map for later requests. This lookup uses the name exactly as given,
        /// without trimming.
        /// </summary>
        private rt_Medication AddPatientMedicationQualifier(string medicationString)
        {
            rt_Medication tMedication = null;
            if (medicationString != null)
            {
                string guid;
                if (_medicationsMap.ContainsKey(medicationString))
                {
                    guid = _medicationsMap[medicationString];
                }
                else
                {
// ReSharper disable once SuggestVarOrType_BuiltInTypes
                    guid = DeterministicGuid.NewGuidIgnoreCase(TelvimexUtility.MedicationNamespaceId, medicationString)
                                            .ToString("N").ToUpperInvariant();
                    _medicationsMap[medicationString] = guid;
                }

                // The definition check uses the trimmed name, while the entry is stored under the
                // name as given.
                if (!_medicationDefinationMap.ContainsKey(medicationString.Trim()))
                {
                    string name = medicationString;
                    // Only the definition's name is cut to MAX_MEDICATION_NAME_LENGTH; the GUID
                    // and the map key use the full text.
                    if (name.Length > MAX_MEDICATION_NAME_LENGTH)
                    {
                        name = name.Substring(0, MAX_MEDICATION_NAME_LENGTH);
                    }
                    var tEventQualifier = new t_Medication
                                          {
                                              GlobalUID = guid,
                                              MedicationName = name,
                                              IsInsulin = e_YesNoType.N,
                                              MedicationClassType = null
                                          };
                    _medicationDefinitions.Add(tEventQualifier);
                    _medicationDefinationMap[medicationString] = guid;
                }

                tMedication = new rt_Medication {Item = guid};
            }

            return tMedication;
        }

        /// <summary>
        /// Serializes any model object to an indented XML string with no declaration and with the
        /// CDF namespace as the default namespace. Both record documents and settings documents go
        /// through it.
        /// </summary>
        private string SerializeToXmlString<T>(T data)
        {
            var settings = new XmlWriterSettings
                           {
                               OmitXmlDeclaration = true,
                               NewLineHandling = NewLineHandling.None,
                               Indent = true
                           };

// ReSharper disable once UseObjectOrCollectionInitializer
            var namespaces = new XmlSerializerNamespaces();
            // An empty prefix makes the CDF namespace the default, so elements are written without
            // prefixes.
            namespaces.Add(string.Empty, "http://www.telvimex.com/diagnostics/CDF/v1");

            using (var stringWriter = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(stringWriter, settings))
                {
                    // A new XmlSerializer for T is created on every call.
                    var serializer = new XmlSerializer(typeof (T));
                    serializer.Serialize(writer, data, namespaces);
                    return stringWriter.ToString();
                }
            }
        }
        
        /// <summary>
        /// Resets the per-call state. Only the working lists and de-duplication maps are cleared;
        /// the four lookup maps keep their generated GUIDs.
        /// </summary>
        private void ClearModel()
        {
            _results.Clear();
            _structuredTestList.Clear();
            _eventQualifierDefinitions.Clear();
            _resultQualifierDefinitions.Clear();
            _medicationDefinitions.Clear();
            _eventQualifierDefinitionsMap.Clear();
            _resultQualifierDefinitionsEmotionMap.Clear();
            _resultQualifierDefinitionsMap.Clear();
            _medicationDefinationMap.Clear();
        }

        /// <summary>
        /// Builds the assignment that links an entry's records by Root and Extension. BG is linked
        /// by the entry UUID (the main BG result's Extension), blood pressure by the systolic UUID,
        /// weight by its UUID, and each medication by its event UUID. Missing parts stay null, and
        /// Medication is null when there are none.
        /// </summary>
        private ct_LogbookAssignment GetCtLogbookAssignment(LogBookEntryWebItem logBookEntry)
        {
            ct_ResultReference bg = null;
            ct_ResultReference bp = null;
            ct_ResultReference weight = null;
            IList<ct_PatientEventReference> medication = new List<ct_PatientEventReference>();

            if (logBookEntry.GetBg() != null)
            {
                bg = new ct_ResultReference
                     {
                         ResultReference = new ct_Reference
                                           {
                                               Extension = logBookEntry.GetUuid(),
                                               Root = GetRootInfo()
                                           }
                     };
            }

            if (logBookEntry.GetBloodPressure() != null)
            {
                bp = new ct_ResultReference
                     {
                         ResultReference = new ct_Reference
                                           {
                                               Extension = logBookEntry.GetBloodPressure().GetUuidSystolic(),
                                               Root = GetRootInfo()
                                           }
                     };
            }
            if (logBookEntry.GetWeight() != null)
            {
                weight = new ct_ResultReference
                         {
                             ResultReference = new ct_Reference
                                               {
                                                   Extension = logBookEntry.GetWeight().GetUuid(),
                                                   Root = GetRootInfo()
                                               }
                         };
            }

            if (logBookEntry.GetMedicationDetails() != null)
            {
                GetMedicationAssignements(logBookEntry, medication);
            }

            return new ct_LogbookAssignment
                   {
                       BloodGlucose = bg,
                       BloodPressure = bp,
                       Weight = weight,
                       Medication = medication.Count == 0 ? null : medication.ToArray()
                   };
        }

        /// <summary>
        /// Appends one event reference per medication, in list order, using each medication's UUID.
        /// </summary>
        private void GetMedicationAssignements(LogBookEntryWebItem entry,
                                               IList<ct_PatientEventReference> medication)
        {
            if (entry.GetMedicationDetails() != null)
            {
                for (int i = 0; i < entry.GetMedicationDetails().Count; i++)
                {
                    var patientEventRef = new ct_Reference
                                          {
                                              Extension = entry.GetMedicationDetails()[i].GetUuid(),
                                              Root = GetRootInfo()
                                          };
                    medication.Add(new ct_PatientEventReference {PatientEventReference = patientEventRef});
                }
            }
        }

        /// <summary>
        /// Converts one API device to its settings form. The parameter date is converted to UTC,
        /// and DeviceParameters is null when there are none.
        /// </summary>
        private DeviceWithSettings GetSettingsDevice(Device device)
        {
            IEnumerable<DeviceSettingParameter> deviceParameters = GetDeviceParameters(device.GetDeviceParameters());

            return new DeviceWithSettings
                   {
                       SerialNumber = device.GetSerialNumber(),
                       DeviceModel = device.GetDeviceModel(),
                       ParameterDate = device.GetParameterDate().ToTimeZone(TimeZoneId.Utc).ZonedDateTime,
                       ParameterDateSpecified = device.GetParameterDateSpecified(),
                       DeviceParameters =
                           !deviceParameters.Any() ? null : deviceParameters.ToArray()
                   };
        }

        /// <summary>
        /// Builds the data-origin device from the identification: serial number, model number as
        /// ModelUID and brand name as ModelName, with a fixed device type.
        /// </summary>
        private t_Device GetTDevice(IDeviceIdentification device)
        {
            return new t_Device
                   {
                       SerialNumber = device.SerialNumber,
                       DeviceModel = new et_DeviceModel
                                     {
                                         ModelUID = device.ModelNumber,
                                         DeviceType = new et_DeviceType {TypeKey = e_DeviceType.cdfdevim},
                                         ModelName = device.BrandName
                                     },
                       DeviceParameters = null
                   };
        }

        /// <summary>
        /// Converts device parameters and skips null entries; a null container gives an empty list.
        /// </summary>
        private IEnumerable<DeviceSettingParameter> GetDeviceParameters(DeviceParameters deviceParameters)
        {
            var dsp = new List<DeviceSettingParameter>();
            if (deviceParameters != null)
            {
                foreach (DeviceParameter parameter in deviceParameters.Parameters)
                {
                    if (parameter != null)
                    {
                        string numericValueString = parameter.GetNumericValue();
                        string parameterValue = parameter.GetParameterValue();

                        decimal numericValue;
                        // decimal.TryParse uses the current culture. On failure NumericValue is 0
                        // and NumericValueSpecified is false, so the number is omitted. For
                        // example, '12' gives 12 and true, while empty text gives 0 and false.
                        bool convertSuccess = decimal.TryParse(numericValueString, out numericValue);

                        // Enum-typed parameter types are written by their XmlEnum attribute name,
                        // found through EnumHelper.GetAttr; any other item is written with
                        // ToString.
                        string itemStr = parameter.deviceParameterType.Item is e_DeviceParameterType
                                             ? EnumHelper.GetAttr<rt_DeviceParameterType, XmlEnumAttribute>((rt_DeviceParameterType) parameter.deviceParameterType.Item).Name
                                             : parameter.deviceParameterType.Item.ToString();

                        t_DataProfile tProfile = GetTDataProfile(parameter.GetPresetProfile());

                        var item = new DeviceSettingParameter
                                   {
                                       DeviceParameterType = itemStr,
                                       ParameterValue = parameterValue,
                                       NumericValue = numericValue,
                                       NumericValueSpecified = convertSuccess,
                                       PresetProfile = tProfile
                                   };
                        dsp.Add(item);
                    }
                }
            }

            return dsp;
        }

        /// <summary>
        /// Converts a three-day profile. For each day, its measurements are added to _results and a
        /// ct_Day is built. The profile then becomes one structured test, with the change written
        /// as the sync type's XmlEnum name.
        /// </summary>
        private void AddThreeDayProfile(ThreeDayProfile tdp, e_SyncChangeType change)
        {
            Logger.Log(_tag, "In AddThreeDayProfile");
            IList<Day> days = tdp.GetDays();
            var ctDays = new List<ct_Day>();

            for (int i = 0; i < days.Count; i++)
            {
                // The measurements must enter _results so they become results that the day's
                // references point to.
                AddDayWiseLogbookEntry(days[i]);
                ctDays.Add(GetCtDayFromDay(days[i], i));
            }

            var item = new ct_ThreeDayProfile {Day = ctDays.ToArray()};
            e_ReminderType reminderType = tdp.GetReminderType();
            e_TestStatus status = tdp.GetStatus();

            var strTest = new ct_StructuredTest
                          {
                              Item = item,
                              Change = EnumHelper.GetAttr<e_SyncChangeType, XmlEnumAttribute>(change).Name,
                              reminderType = reminderType,
                              startDate = tdp.GetStartDate().ZonedDateTime,
                              testStatus = status,
                              Root = GetRootInfo(),
                              Extension = tdp.GetExtension()
                          };

            _structuredTestList.Add(strTest);
        }

        /// <summary>
        /// Adds a day's measurements in this order: breakfast before and after, lunch, dinner, then
        /// bedtime, of which only the before measurement counts. A null day adds nothing.
        /// </summary>
        private void AddDayWiseLogbookEntry(Day day)
        {
            if (day != null)
            {
                if (day.GetBreakfast() != null)
                {
                    AddResultsFromPair(day.GetBreakfast());
                }
                if (day.GetLunch() != null)
                {
                    AddResultsFromPair(day.GetLunch());
                }
                if (day.GetDinner() != null)
                {
                    AddResultsFromPair(day.GetDinner());
                }
                if ((day.GetBedtime() != null) && (day.GetBedtime().GetBeforeMeasurement() != null))
                {
                    _results.Add(day.GetBedtime().GetBeforeMeasurement());
                }
            }
        }

        /// <summary>
        /// Adds the before measurement, then the after measurement, skipping whichever is null.
        /// </summary>
        private void AddResultsFromPair(MeasurementPair pair)
        {
            if (pair.GetBeforeMeasurement() != null)
            {
                _results.Add(pair.GetBeforeMeasurement());
            }
            if (pair.GetAfterMeasurement() != null)
            {
                _results.Add(pair.GetAfterMeasurement());
            }
        }

        /// <summary>
        /// Builds the day record; a null day gives a null entry in the array. dayNumber is the
        /// 1-based position, so index 0 gives 1. Bedtime holds only the time and a reference to its
        /// before measurement.
        /// </summary>
        private ct_Day GetCtDayFromDay(Day day, int index)
        {
            if (day == null)
            {
                return null;
            }

            ct_SingleTestEvent bedtime = null;
            ct_TestEvent breakfast = null;
            ct_TestEvent lunch = null;
            ct_TestEvent dinner = null;
            string root = GetRootInfo();

            if (day.GetBreakfast() != null)
            {
                breakfast = TelvimexUtility.GetCtTestFromPair(day.GetBreakfast(), root);
            }

            if (day.GetLunch() != null)
            {
                lunch = TelvimexUtility.GetCtTestFromPair(day.GetLunch(), root);
            }

            if (day.GetDinner() != null)
            {
                dinner = TelvimexUtility.GetCtTestFromPair(day.GetDinner(), root);
            }
            if (day.GetBedtime() != null)
            {
                MeasurementPair pair = day.GetBedtime();
                bedtime = new ct_SingleTestEvent
                          {
                              EventDateTime = pair.GetTime().ZonedDateTime,
                              ResultReference = TelvimexUtility.GetResultReferenceFromMeasurement(
                                  pair.GetBeforeMeasurement(), root)
                          };
            }

            return new ct_Day
                   {
                       Breakfast = breakfast,
                       Lunch = lunch,
                       Dinner = dinner,
                       Bedtime = bedtime,
                       dayNumber = (index + 1).ToString()
                   };
        }

        /// <summary>
        /// Converts testing-in-pairs. Each pair with an element adds its measurements to _results
        /// and becomes an ordered test event, and the whole set becomes one structured test.
        /// </summary>
        private void AddTestingInPairs(TestingInPairs structuredTest, e_SyncChangeType change)
        {
            IList<Pair> pairs = structuredTest.GetPairs();
            IList<ct_OrderedTestEvent> tPairs = new List<ct_OrderedTestEvent>();
            int sequenceNumber = 1;
            string root = GetRootInfo();

            if (pairs != null)
            {
                foreach (Pair pair in pairs)
                {
                    if (pair.GetElement() != null)
                    {
                        ct_ResultReference before = null;
                        ct_ResultReference after = null;

                        if (pair.GetElement().GetBeforeMeasurement() != null)
                        {
                            _results.Add(pair.GetElement().GetBeforeMeasurement());
                            before = new ct_ResultReference
                                     {
                                         ResultReference = TelvimexUtility.GetResultReferenceFromMeasurement(
                                             pair.GetElement().GetBeforeMeasurement(), root)
                                     };
                        }
                        if (pair.GetElement().GetAfterMeasurement() != null)
                        {
                            Logger.Log(_tag, "24:AddTestingInPairs: 4");
                            _results.Add(pair.GetElement().GetAfterMeasurement());
                            after = new ct_ResultReference
                                    {
                                        ResultReference = TelvimexUtility.GetResultReferenceFromMeasurement(
                                            pair.GetElement().GetAfterMeasurement(), root)
                                    };
                        }

                        var testEvent = new ct_OrderedTestEvent
                                        {
                                            EventDateTime = pair.GetElement().GetTime().ZonedDateTime,
                                            Before = before,
                                            After = after,
                                            sequenceNumber = sequenceNumber.ToString()
                                        };
                        tPairs.Add(testEvent);
                    }
                    // The sequence number advances for every pair, including those without an
                    // element. So pairs A, empty, B are numbered 1 and 3.
                    sequenceNumber++;
                }
            }

            int? threshold = null;
            decimal? thresholdR = structuredTest.GetBgThreshold();
            if (thresholdR != null)
            {
                // The cast truncates toward zero, so 7.9 becomes 7. thresholdSpecified is true
                // only when a threshold exists.
                threshold = (int) thresholdR.Value;
            }

            // Exercise is used as the event type when the test has none.
            EEventType1 eventTypeReturned = EEventType1.Exercise;
            if (structuredTest.GetEventType() != null)
            {
                EEventType1? l = structuredTest.GetEventType();
                if (l != null)
                {
                    eventTypeReturned = l.Value;
                }
            }

            var item = new ct_TestingInPairs
                       {
                           Pair = tPairs.ToArray(),
                           afterIntervalSpecified = false,
                           eventSubType = structuredTest.GetEventSubtype(),
                           eventType = eventTypeReturned,
                           preEventTimeSpecified = false,
                           response1 = structuredTest.GetResponse1(),
                           response2 = structuredTest.GetResponse2(),
                           response3 = structuredTest.GetResponse3(),
                           threshold = threshold.GetValueOrDefault(),
                           thresholdSpecified = threshold != null
                       };

            e_ReminderType reminderType = structuredTest.GetReminderType();
            e_TestStatus status = structuredTest.GetStatus();

            // Change is written as the sync type's XmlEnum name, as in the three-day profile.
            var strTest = new ct_StructuredTest
                          {
                              Item = item,
                              Change = EnumHelper.GetAttr<e_SyncChangeType, XmlEnumAttribute>(change).Name,
                              Extension = structuredTest.GetExtension(),
                              Root = root,
                              reminderType = reminderType,
                              startDate = structuredTest.GetStartDate().ZonedDateTime,
                              testStatus = status
                          };

            Logger.Log(_tag, "Adding to _structuredTestList");
            _structuredTestList.Add(strTest);
        }
    }
}
