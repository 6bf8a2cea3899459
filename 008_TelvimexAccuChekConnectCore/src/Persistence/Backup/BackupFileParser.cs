/*
 * Parses an XML backup stream into a BackupData object and checks the file's checksum. ReadStream
 * makes two passes over readers from the same generator. The first pass collects the LogBook_UUID
 * values of METERREADING elements that have no MacAddress. The second pass hands each element,
 * found by its exact name in the dispatcher table, to a handler along with the element's
 * attributes. Handlers write into BackupData and share parser fields (the current recommendation
 * action, structured test, day and open user list), so the order of elements in the file matters.
 * VerifyChecksum is a separate call that rehashes the raw text with the CHECKSUM lines left out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Telvimex.AccuChekConnect.Core.Configuration;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Converters;
using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions.Dictionary;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.DateFormats;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    using Telvimex.PclSupport;

    /// <summary>
    /// Per-parse state lives in fields, so one instance cannot parse two streams at the same time.
    /// ReadStream refreshes only the invalid-UUID array. The current action, test, day and list
    /// name keep their values from any earlier call.
    /// </summary>
    public class BackupFileParser : IParseBackupFiles
    {
        /// <summary>
        /// Holds the two digests built by CalculateChecksumsFromReader. Both are stored in lower
        /// case, so a checksum from the file matches whatever its letter case.
        /// </summary>
        private struct ChecksumCalculations
        {
            public readonly string iBNChecksum;

            public readonly string StandardChecksum;

            public ChecksumCalculations(string standard, string ibn)
            {
                iBNChecksum = ibn.ToLowerInvariant();
                StandardChecksum = standard.ToLowerInvariant();
            }

            /// <summary>
            /// Accepts the file checksum if, after lowering its case, it equals either digest. The
            /// argument must not be null, since ToLowerInvariant is called on it.
            /// </summary>
            public bool MatchesChecksum(string checksum)
            {
                checksum = checksum.ToLowerInvariant();
                return checksum == iBNChecksum || checksum == StandardChecksum;
            }
        }

        /// <summary>
        /// Accepted FileVersion prefixes. CheckedAttributeStarts tests them with StartsWith, so
        /// "3.1" passes and "4.0" is rejected.
        /// </summary>
        private static readonly string[] SupportedFileVersionStrings = new string[]
        {
            "1.",
            "2.",
            "3."
        };

        /// <summary>
        /// Accepted ProductName values. Unlike the version, these must match exactly, including
        /// case.
        /// </summary>
        private static readonly string[] SupportedProductnameAc360mobile = new string[]
        {
            "AC360Mobile",
            "AccuChekConnectApp",
            "AccuChekConnect"
        };

        /// <summary>
        /// Maps element names to handlers. Lookup uses the default string comparer, so names are
        /// case-sensitive and any element not listed is skipped without error.
        /// </summary>
        private Dictionary<string, Action<BackupData, Dictionary<string, string>>> _dispatcher;

        /// <summary>
        /// The recommendation action that bolus calculator tags write into. Each BOLUSADVICE
        /// replaces it, and InitializeRecommendedAction creates one while it is still null.
        /// </summary>
        private RecommendationAction _currentAction;

        private IDisplayUnits _displayUnits;

        /// <summary>
        /// Set by each DATAGROUPING element. PERIOD reads its Id, so a PERIOD that comes before any
        /// DATAGROUPING dereferences null.
        /// </summary>
        private StructuredTest _currentTest;

        private ICreateChecksums _checksumFactory;

        /// <summary>
        /// Set by PERIOD and read by GROUPMEMBER, which ties logbook entries to this day.
        /// </summary>
        private Day _currentDay;

        /// <summary>
        /// Separate from data.FileVersion, which ReadFileOrigin sets. Only this property is
        /// compared with "1.0" when deciding whether insulin IDs are upgraded.
        /// </summary>
        public string FileVersion { get; set; }

        /// <summary>
        /// Name of the list opened by the latest USERLIST; LISTELEMENT items go into it. It stays
        /// an empty string until a list starts.
        /// </summary>
        private string _lastStartedList = string.Empty;

        /// <summary>
        /// Filled by the first pass with LogBook_UUID values from METERREADING elements that have
        /// no MacAddress. Handlers that build logbook entries skip any element carrying one of
        /// these UUIDs.
        /// </summary>
        private string[] _invalidLogbookUuid;

        /// <summary>
        /// Stores the unit and checksum services and builds the name-to-handler table.
        /// </summary>
        public BackupFileParser(IDisplayUnits displayUnits, ICreateChecksums checksumFactory)
        {
            _checksumFactory = checksumFactory;
            _displayUnits = displayUnits;
            // Several names share one handler: SETTING and DEVICESETTING, both RECORD_CONTENT
            // spellings, and both CARB_RATIO_CARB spellings. OFFSET is matched but does nothing,
            // and APPEND only sets data.Append.
            _dispatcher = new Dictionary<string, Action<BackupData, Dictionary<string, string>>>()
            {
                { "FILEORIGIN", ReadFileOrigin },
                { "PRODCUTID", ReadProductId },
                { "CHECKSUM", ReadChecksum },
                { "SETTING", ReadSetting },
                { "TIMEBLOCK", ReadTimeBlock },
                { "USERLIST", ReadUserList },
                { "LISTELEMENT", ReadListElement },
                { "SPOTMEASUREDDATA", ReadSpotMeasuredData },
                { "FOODDATA", ReadFoodData },
                { "BOLUSMEDICATION", ReadBolusMedication },
                { "METERREADING", ReadMeterReading },
                { "REGISTEREDMETER", ReadRegisteredMeter },
                { "BOLUSADVICE", ReadBolusAdvice },
                { "RECOMMENDATION", ReadRecommendation },
                { "ACTUAL", ReadActual },
                { "EFFECT", ReadEffect },
                { "DATAGROUPING", ReadStructuredTest },
                { "PERIOD", ReadPeriod },
                { "BOLUS_ADVISE_FLAG", ReadBolusAdviseFlag },
                { "USER_ENTERED_CARB", ReadUserEnteredCarbs },
                { "BG_VALUE", ReadBgValue },
                { "HEALTH_PERCENTAGE", ReadHealthPercentage },
                { "TEST_BG_STATUS", ReadTestBgStatus },
                { "USER_SELECTED_CORRECTION_BOLUS", ReadUserSelectedCorrectionBolus },
                { "USER_SELECTED_MEAL_BOLUS", ReadUserSelectedMealBolus },
                { "RECOMMENDED_CORRECTION_BOLUS", ReadRecommendedCorrectionBolus },
                { "RECOMMENDED_MEAL_BOLUS", ReadRecommendedMealBolus },
                { "RECOMMENDED_TOTAL_BOLUS", ReadRecommendedTotalBolus },
                { "CONFIRMED_CORRECTION_BOLUS", ReadConfirmedCorrectionBolus },
                { "CONFIRMED_MEAL_BOLUS", ReadConfirmedMealBolus },
                { "CARB_SUGGESTION", ReadCarbSuggestion },
                { "MAX_ALLOWED_BG", ReadMaxAllowedBg },
                { "CURRENTLY_ALLOWED_BG", ReadCurrentlyAllowedBg },
                { "CURRENT_TARGET", ReadCurrentTarget },
                { "CORRECTION_MEAL_INCREASE", ReadCorrectionMealIncrease },
                { "CORRECTION_DELTA_BG", ReadCorrectionDeltaBg },
                { "CURRENT_DELTA_BG", ReadCurrentDeltaBg },
                { "CARB_RATIO_INSULIN", ReadCarbRatioInsulin },
                { "CARB_RATIO_CARBS", ReadCarbRatioCarbs },
                { "CARB_RATIO_CARB", ReadCarbRatioCarbs },
                { "INSULIN_SENSITIVITY_INSULIN", ReadInsulinSensitivityInsulin },
                { "INSULIN_SENSITIVITY_BG", ReadInsulinSensitivityBg },
                { "SNACK_SIZE", ReadSnackSize },
                { "MEAL_RISE", ReadMealRise },
                { "ACTING_TIME", ReadActingTime },
                { "OFFSET_TIME", ReadOffsetTime },
                { "OFFSET", (_, __) => { } },
                { "BG_LOWER_TARGET", ReadBgLowerTarget },
                { "BG_UPPER_TARGET", ReadBgUpperTarget },
                { "SPECIALHASH", ReadSpecialHash },
                { "BOLUSADVICESETTINGS", ReadBolusAdviceSettings },
                { "DEVICESETTING", ReadSetting },
                { "GROUPMEMBER", ReadGroupMember },
                { "APPEND", (data, _) => { data.Append = true; } },
                { "RECORD_CONTENT", ReadRecordContent },
                { "RECORD_CONTENTS", ReadRecordContent },
                { "CONFIGURATION_URLS", ReadConfigurationUrls }
            };
        }

        /// <summary>
        /// Yields the LogBook_UUID of each METERREADING element that has that attribute but no
        /// MacAddress. The name check here ignores case, unlike the dispatcher. ReadStream
        /// materialises the result with ToArray, so this reader is disposed before the second
        /// reader is opened.
        /// </summary>
        private static IEnumerable<string> DetermineInvalidLogbookUuid(Func<StreamReader> inputStreamGenerator)
        {
            using (StreamReader reader = inputStreamGenerator.Invoke())
            {
                using (XmlReader xr = XmlReader.Create(reader))
                {
                    while (xr.Read())
                    {
                        // Skips nodes that are neither empty elements nor start elements.
                        // IsStartElement first moves past non-content nodes such as whitespace and
                        // comments, then tests the node it lands on.
                        if ((!xr.IsEmptyElement && !xr.IsStartElement()) || !"METERREADING".Equals(xr.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        Dictionary<string, string> atts = ReadAttributes(xr);
                        // Readings that have a MacAddress are kept by ReadMeterReading. Only
                        // readings with a UUID and no MacAddress mark that UUID as invalid.
                        if (atts.ContainsKey("MacAddress") || !atts.ContainsKey("LogBook_UUID"))
                        {
                            continue;
                        }

                        yield return atts["LogBook_UUID"];
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the generator twice, so it must return a fresh reader positioned at the start
        /// each time; a reader that was already consumed would leave the second pass with nothing
        /// to read. Handlers run in document order, and the returned BackupData holds whatever they
        /// wrote.
        /// </summary>
        public BackupData ReadStream(Func<StreamReader> inputStreamGenerator)
        {
            // Must finish before the main loop, because several handlers check this array for each
            // element.
            _invalidLogbookUuid = DetermineInvalidLogbookUuid(inputStreamGenerator).ToArray();

            using (StreamReader reader = inputStreamGenerator.Invoke())
            {
                using (var xr = XmlReader.Create(reader))
                {
                    var data = new BackupData();
                    while (xr.Read())
                    {
                        // Only start or empty-element nodes reach the handlers; end tags, text and
                        // whitespace are passed over.
                        if (!(xr.IsEmptyElement || xr.IsStartElement()))
                        {
                            continue;
                        }

                        // Tags with no handler, such as container elements, are skipped without
                        // being read.
                        if (!_dispatcher.ContainsKey(xr.Name))
                        {
                            continue;
                        }

                        string tag = xr.Name;
                        try
                        {
                            // ReadAttributes leaves the reader on the element's last attribute,
                            // and the next Read continues from there. Any handler exception is
                            // logged with the tag name and rethrown, so the parse stops and no
                            // partial BackupData is returned.
                            _dispatcher[tag](data, ReadAttributes(xr));
                        }
                        catch (Exception ex)
                        {
                            Logger.Log<BackupFileParser>("Problem with tag " + tag, ex);
                            throw ex;
                        }
                    }

                    return data;
                }
            }
        }

        /// <summary>
        /// Collects the current node and its attributes into a dictionary. The do-while adds the
        /// element node first, so the map also holds the element's own name with an empty value.
        /// For example, &lt;CHECKSUM Value="x"/&gt; gives {"CHECKSUM": "", "Value": "x"}. An
        /// attribute named like its element would make Add throw.
        /// </summary>
        private static Dictionary<string, string> ReadAttributes(XmlReader reader)
        {
            var attributes = new Dictionary<string, string>();

            do
            {
                attributes.Add(reader.Name, reader.Value);
            }
            while (reader.MoveToNextAttribute());

            return attributes;
        }

        /// <summary>
        /// Becomes true once a SPECIALHASH element has been read, so it affects only elements that
        /// come after that one in the file.
        /// </summary>
        private bool HasSpecialHash(BackupData data)
        {
            return data.SpecialHash != null;
        }

        /// <summary>
        /// Packs the "is...Populated" attributes into two bit masks on the current action, one for
        /// calculator input and one for output. A missing attribute counts as false, and text that
        /// bool.Parse rejects throws FormatException. Example: with only isConcentrationPopulated
        /// and isInsulinPopulated set to true, input is 0x0001 | 0x0008 = 0x0009 and output is 0.
        /// </summary>
        private void ReadRecordContent(BackupData data, Dictionary<string, string> attrs)
        {
            ushort calcInput = 0x0;
            ushort calcOutput = 0x0;

            // Creates the current action and its input and output objects if any of them is still
            // null, so the masks have a place to be stored.
            InitializeRecommendedAction(data);

            if (bool.Parse(attrs.GetValue("isConcentrationPopulated", bool.FalseString)))
            {
                calcInput |= 0x0001;
            }

            if (bool.Parse(attrs.GetValue("isCarbAmountPopulated", bool.FalseString)))
            {
                calcInput |= 0x0002;
            }

            if (bool.Parse(attrs.GetValue("isHealthPercentagePopulated", bool.FalseString)))
            {
                calcInput |= 0x0004;
            }

            if (bool.Parse(attrs.GetValue("isInsulinPopulated", bool.FalseString)))
            {
                calcInput |= 0x0008;
            }

            // No attribute here sets input bits 0x0010 or 0x0020; the mask goes on from 0x0008 to
            // 0x0040.
            if (bool.Parse(attrs.GetValue("isReccomandationAcceptedPopulated", bool.FalseString)))
            {
                calcInput |= 0x0040;
            }

            if (bool.Parse(attrs.GetValue("isCorrectionBlusValidPopulated", bool.FalseString)))
            {
                calcInput |= 0x0080;
            }

            if (bool.Parse(attrs.GetValue("isMealBolusValidPopulated", bool.FalseString)))
            {
                calcInput |= 0x0100;
            }

            // The output mask starts again at 0x0001 and has its own ten flags, up to 0x0200.
            if (bool.Parse(attrs.GetValue("isRecommendedCorrectionBolusPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0001;
            }

            if (bool.Parse(attrs.GetValue("isRecommendedMealBolusPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0002;
            }

            if (bool.Parse(attrs.GetValue("isRecommendedTotalBolusPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0004;
            }

            if (bool.Parse(attrs.GetValue("isCarbSuggestionPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0008;
            }

            if (bool.Parse(attrs.GetValue("isCurrentTargetPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0010;
            }

            if (bool.Parse(attrs.GetValue("isCorrectionMealIncreasePopulated", bool.FalseString)))
            {
                calcOutput |= 0x0020;
            }

            if (bool.Parse(attrs.GetValue("isCorrectionDeltaBGPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0040;
            }

            if (bool.Parse(attrs.GetValue("isCurrentlyAllowedBGPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0080;
            }

            if (bool.Parse(attrs.GetValue("isCurrentDeltaBGPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0100;
            }

            if (bool.Parse(attrs.GetValue("isMaxAllowedBGPopulated", bool.FalseString)))
            {
                calcOutput |= 0x0200;
            }

            // Both masks replace any earlier values on this action; they are not combined with
            // them.
            _currentAction.CalcInput.RecordContents = calcInput;
            _currentAction.CalcOutput.RecordContents = calcOutput;
        }

        /// <summary>
        /// URL attributes that are absent become null. ValidateSSL defaults to true when absent.
        /// When present it must be "true" or "false" in any letter case, or bool.Parse throws.
        /// </summary>
        public void ReadConfigurationUrls(BackupData data, Dictionary<string, string> attrs)
        {
            data.WebUrl = ValueIfKeyExists(attrs, "WebUrl");
            data.WebBrowserUrl = ValueIfKeyExists(attrs, "WebBrowserUrl");
            data.ActivationUrl = ValueIfKeyExists(attrs, "ActivationUrl");
            data.RegistrationUrl = ValueIfKeyExists(attrs, "RegistrationUrl");
            data.GoogleAnalyticsAndroid = ValueIfKeyExists(attrs, "GoogleAnalyticsAndroid");
            data.GoogleAnalyticsiOS = ValueIfKeyExists(attrs, "GoogleAnalyticsiOS");
            if (attrs.ContainsKey("ValidateSSL"))
            {
                data.ValidateSSL = bool.Parse(attrs["ValidateSSL"]);
            }
            else
            {
                data.ValidateSSL = true;
            }
        }

        /// <summary>
        /// Returns null for a missing key, unlike UncheckedAttribute, which returns an empty
        /// string.
        /// </summary>
        private static string ValueIfKeyExists(Dictionary<string, string> attrs, string key)
        {
            return attrs.ContainsKey(key) ? attrs[key] : null;
        }

        /// <summary>
        /// Records the calculator total. If no total injection is set yet and the advice type is
        /// not EAT, the value also becomes the recommended total; a null advice type counts as not
        /// EAT. Unlike most sibling handlers, a malformed Value is not caught here and ends the
        /// parse.
        /// </summary>
        public void ReadRecommendedTotalBolus(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            float insulin = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            _currentAction.CalcOutput.RecommendedTotalBolus = insulin;

            // A total that is already present, for example one set by RECOMMENDATION, is kept.
            if (!_currentAction.RecTotalInject.HasValue && _currentAction.RecType != RecommendationAction.RecommendationType.EAT)
            {
                _currentAction.RecTotalInject = insulin;
            }
        }

        /// <summary>
        /// Looks up the entry registered under the Id attribute in data._memberIds and assigns it
        /// to the day from the latest PERIOD. Unknown Ids are ignored. If an entry is found before
        /// any PERIOD has been read, _currentDay is null and GetId throws.
        /// </summary>
        public void ReadGroupMember(BackupData data, Dictionary<string, string> attrs)
        {
            string logBookUuid = attrs["Id"];
            LogBookEntry entry = data._memberIds.ContainsKey(logBookUuid) ? data._memberIds[logBookUuid] : null;
            if (entry != null)
            {
                entry.DayId = _currentDay.GetId();
            }
        }

        private void ReadBolusAdviceSettings(BackupData data, Dictionary<string, string> attrs)
        {
            data.BolusAdviceDeclared = true;
        }

        /// <summary>
        /// Storing the hash also sets Override. It changes how later elements are read: new logbook
        /// entries become advisor-eligible, and ACTIVE structured tests stay ACTIVE instead of
        /// becoming INCOMPLETE. It also lets VerifyChecksum accept the file without rehashing it.
        /// </summary>
        private void ReadSpecialHash(BackupData data, Dictionary<string, string> attrs)
        {
            data.SpecialHash = attrs["Value"];
            data.Override = true;
        }

        /// <summary>
        /// ushort.Parse runs with the current culture and has no catch here. A missing Value,
        /// non-numeric text, or a number outside 0 to 65535 throws and ends the parse.
        /// </summary>
        private void ReadOffsetTime(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            _currentAction.CalcInput.OffsetTime = ushort.Parse(attrs["Value"]);
        }

        /// <summary>
        /// The calculator handlers from here on share one rule. A FormatException from unparseable
        /// text is logged and the field keeps its previous value. A missing Value attribute throws
        /// KeyNotFoundException, which is not caught and ends the parse. Numbers use the invariant
        /// culture, so the decimal mark is a dot, as in "5.5".
        /// </summary>
        private void ReadBgUpperTarget(BackupData data, Dictionary<string, string> attrs)
        {
            try
            {
                InitializeRecommendedAction(data);

                _currentAction.CalcInput.BGUpperTarget = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Target range lower default is not present!", ex);
            }
        }

        private void ReadBgLowerTarget(BackupData data, Dictionary<string, string> attrs)
        {
            try
            {
                InitializeRecommendedAction(data);

                _currentAction.CalcInput.BGLowerTarget = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Target range upper default is not present!", ex);
            }
        }

        /// <summary>
        /// A number above 65535 raises OverflowException, which this catch does not handle.
        /// </summary>
        private void ReadActingTime(BackupData data, Dictionary<string, string> attrs)
        {
            try
            {
                InitializeRecommendedAction(data);

                _currentAction.CalcInput.ActingTime = ushort.Parse(attrs["Value"]);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Acting time is not present!", ex);
            }
        }

        /// <summary>
        /// Writes to the calculator input of the current action, not to the data-wide MealRise
        /// setting that ReadSetting fills.
        /// </summary>
        private void ReadMealRise(BackupData data, Dictionary<string, string> attrs)
        {
            try
            {
                InitializeRecommendedAction(data);

                _currentAction.CalcInput.MealRise = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Meal rise is not present!", ex);
            }
        }

        /// <summary>
        /// The SNACK_SIZE value is stored as the input's SnackLimit, separate from the data-wide
        /// SnackSize setting.
        /// </summary>
        private void ReadSnackSize(BackupData data, Dictionary<string, string> attrs)
        {
            try
            {
                InitializeRecommendedAction(data);

                _currentAction.CalcInput.SnackLimit = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Snack size is not present!", ex);
            }
        }

        private void ReadInsulinSensitivityBg(BackupData data, Dictionary<string, string> attrs)
        {
            try
            {
                InitializeRecommendedAction(data);

                _currentAction.CalcInput.InsulinSensitivityBG = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Insulin Sensitivity Bg is not present!", ex);
            }
        }

        private void ReadInsulinSensitivityInsulin(BackupData data, Dictionary<string, string> attrs)
        {
            try
            {
                InitializeRecommendedAction(data);

                _currentAction.CalcInput.InsulinSensitivityInsulin = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Insulin Sensitivity insulin  is not present!", ex);
            }
        }

        /// <summary>
        /// Serves both CARB_RATIO_CARBS and CARB_RATIO_CARB. If both appear for one action, the
        /// later one wins.
        /// </summary>
        private void ReadCarbRatioCarbs(BackupData data, Dictionary<string, string> attrs)
        {
            try
            {
                InitializeRecommendedAction(data);

                _currentAction.CalcInput.CarbRatioCarb = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("carb ration carb is not present!", ex);
            }
        }

        private void ReadCarbRatioInsulin(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcInput.CarbRatioInsulin = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("carb ratio insulin is not present!", ex);
            }
        }

        /// <summary>
        /// This handler and the ones after it that write to CalcOutput store calculator results
        /// rather than inputs.
        /// </summary>
        private void ReadCorrectionDeltaBg(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcOutput.CorrectionDeltaBG = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("correction delta bg is not present!", ex);
            }
        }

        private void ReadCurrentDeltaBg(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcOutput.CurrentDeltaBG = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("current delta bg not present!", ex);
            }
        }

        private void ReadCorrectionMealIncrease(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcOutput.CorrectionMealIncrease = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("correction meal increase is not present!", ex);
            }
        }

        private void ReadCurrentTarget(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcOutput.CurrentTarget = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("current target is not present!", ex);
            }
        }

        private void ReadCurrentlyAllowedBg(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcOutput.CurrentlyAllowedBG = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("currently allowed bg is not present!", ex);
            }
        }

        private void ReadMaxAllowedBg(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
            _currentAction.CalcOutput.MaxAllowedBG = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Max allowed bg is not present!", ex);
            }
        }

        private void ReadCarbSuggestion(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcOutput.CarbSuggestion = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("carb suggestion is not present!", ex);
            }
        }

        /// <summary>
        /// Confirmed amounts are stored on the calculator input side, next to the user-selected
        /// amounts.
        /// </summary>
        private void ReadConfirmedMealBolus(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcInput.ConfirmedMealBolus = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("confirmed meal bolus is not present!", ex);
            }
        }

        private void ReadConfirmedCorrectionBolus(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcInput.ConfirmedCorrectionBolus = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("confirmed correction bolus is not present!", ex);
            }
        }

        /// <summary>
        /// Like the total-bolus handler, this fills RecCarbInject only while it is empty and the
        /// advice type is not EAT. Here, though, malformed text is logged instead of ending the
        /// parse.
        /// </summary>
        private void ReadRecommendedMealBolus(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                float insulin = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
                _currentAction.CalcOutput.RecommendedMealBolus = insulin;
                if (!_currentAction.RecCarbInject.HasValue && _currentAction.RecType != RecommendationAction.RecommendationType.EAT)
                {
                    _currentAction.RecCarbInject = insulin;
                }
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("recommended meal bolus is not present!", ex);
            }
        }

        /// <summary>
        /// Follows the same fill-if-empty rule for the correction bolus, writing RecBgInject.
        /// </summary>
        private void ReadRecommendedCorrectionBolus(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                float insulin = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
                _currentAction.CalcOutput.RecommendedCorrectionBolus = insulin;
                if (!_currentAction.RecBgInject.HasValue && _currentAction.RecType != RecommendationAction.RecommendationType.EAT)
                {
                    _currentAction.RecBgInject = insulin;
                }
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("recommended correction bolus is not present!", ex);
            }
        }

        private void ReadUserSelectedMealBolus(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcInput.UserSelectedMealBolus = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("user selected correction bolus is not present!", ex);
            }
        }

        private void ReadUserSelectedCorrectionBolus(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcInput.UserSelectedCorrectionBolus = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("user selected correction bolus is not present!", ex);
            }
        }

        /// <summary>
        /// Builds the test flag byte: bit 0 for HI, bit 1 for LO, and isHypo sets both bit 2 and
        /// bit 0. Example: isMeterRangeLow and isHypo together give 0x02 | 0x05 = 0x07, and isHypo
        /// alone gives 0x05. Missing attributes count as false, and the result replaces any earlier
        /// flags.
        /// </summary>
        private void ReadTestBgStatus(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            byte flag = 0x0;

            if (bool.Parse(attrs.GetValue("isMeterRangeHI", bool.FalseString)))
            {
                flag |= (byte)(1 << 0);
            }

            if (bool.Parse(attrs.GetValue("isMeterRangeLow", bool.FalseString)))
            {
                flag |= (byte)(1 << 1);
            }

            if (bool.Parse(attrs.GetValue("isHypo", bool.FalseString)))
            {
                flag |= (byte)((1 << 2) | (1 << 0));
            }

            _currentAction.CalcInput.TestFlags = flag;
        }

        private void ReadHealthPercentage(BackupData data, Dictionary<string, string> atts)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcInput.HealthPercentage = float.Parse(atts["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("health percentage is not present!", ex);
            }
        }

        /// <summary>
        /// Reads the Concentration attribute, not Value like the neighbouring handlers.
        /// </summary>
        private void ReadBgValue(BackupData data, Dictionary<string, string> atts)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcInput.Concentration = float.Parse(atts["Concentration"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("read bg value is not present!", ex);
            }
        }

        /// <summary>
        /// Stored as the calculator's CarbAmount input; this does not change the logbook entry's
        /// meal.
        /// </summary>
        private void ReadUserEnteredCarbs(BackupData data, Dictionary<string, string> attrs)
        {
            InitializeRecommendedAction(data);

            try
            { 
                _currentAction.CalcInput.CarbAmount = float.Parse(attrs["Value"], CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("user entered carbs is not present!", ex);
            }
        }

        /// <summary>
        /// Sets AdvisorEligible on the logbook entry found or created by ValueId, overriding the
        /// default that GetLogbookEntryFor chose. isAdvisable is required. Elements that point at
        /// an invalid UUID are ignored.
        /// </summary>
        private void ReadBolusAdviseFlag(BackupData data, Dictionary<string, string> attrs)
        {
            if (attrs.ContainsKey("LogBook_UUID") && _invalidLogbookUuid.Contains(attrs["LogBook_UUID"]))
            {
                return;
            }

            LogBookEntry entry = this.GetLogbookEntryFor(data, attrs);

            bool isAdvisable = bool.Parse(attrs["isAdvisable"]);

            entry.AdvisorEligible = isAdvisable;
        }

        /// <summary>
        /// Appends a Day numbered by its position, so the first day gets 1. The day is tied to the
        /// current structured test's Id and takes the integer Value attribute. DayStatus is
        /// optional and defaults to NONE. When present it goes through Enum.Parse, which is
        /// case-sensitive and throws on an unknown name.
        /// </summary>
        private void ReadPeriod(BackupData data, Dictionary<string, string> atts)
        {
            DateTimeWrapper calendar = this.DateToDateTimeWrapper(atts["Date"], TimeZoneId.Local);
            var id = Convert.ToInt32(atts["Value"]);

            _currentDay = new Day(data.Days.Count + 1, _currentTest.GetId(), id, calendar);

            var status = atts.ContainsKey("DayStatus") ? (DayStatus)Enum.Parse(typeof(DayStatus), atts["DayStatus"]) : DayStatus.NONE;
            _currentDay.SetStatus(status);
            
            data.Days.Add(_currentDay);
        }

        /// <summary>
        /// Builds a three-day or paired test from the element and numbers it by its position in
        /// data.StructuredTests. The test becomes current for the PERIOD elements that follow. Any
        /// other TypeQualifier throws InvalidDataException. A three-day test gets the current clock
        /// time for all four times. A paired test starts with zero event time, zero duration and a
        /// 0 mg/dL threshold.
        /// </summary>
        public void ReadStructuredTest(BackupData data, Dictionary<string, string> attrs)
        {
            var now = DateTimeWrapper.Now;

            var nowTime = new Time(now.HourOfDay, now.Minute);

            var date = this.DateToDateTimeWrapper(attrs["Date"], TimeZoneId.Local);

            var type = this.ReadStructuredTestType(attrs["TypeQualifier"]);

            // The status depends on whether SPECIALHASH has already been read when this element is
            // reached.
            var status = this.ReadStatus(attrs.ContainsKey("GroupStatus") ? attrs["GroupStatus"] : string.Empty, this.HasSpecialHash(data));
            _currentTest = null;

            if (type == StructuredTestType.ThreeDay)
            {
                string dateKey = UIDateTimeFormatter.DateTimeWrapperToDateString(date);
                _currentTest = new ThreeDayTest(date, dateKey, nowTime, nowTime, nowTime, nowTime, StructuredTestReminderType.None, status);
            }
            else if (type == StructuredTestType.Pair)
            {
                var tipTest = new TipTest();
                tipTest.SetStartDate(date);
                tipTest.SetEventTime(Time.FromMinutes(0));
                tipTest.SetEventDuration(TimeSpan.Zero);
                tipTest.SetBgThreshold(new Bg(0, BloodGlucoseUnit.Mgdl));
                tipTest.SetStatus(status);
                _currentTest = tipTest;
            }
            else
            {
                throw new InvalidDataException("Structured Test Type missing or invalid");    
            }

            // Group_UUID is optional; without it the test keeps the UUID it was created with.
            if (attrs.ContainsKey("Group_UUID"))
            {
                _currentTest.SetUUID(attrs["Group_UUID"]);
            }

            _currentTest.SetId(data.StructuredTests.Count + 1);
            data.StructuredTests.Add(_currentTest);

            _currentTest.SetReminderType(StructuredTestReminderType.None);
            // GroupQualifier feeds both the event type and, when it contains "**", the subtype
            // taken from after that marker.
            _currentTest.SetEventType(this.SelectEventType(attrs.ContainsKey("GroupQualifier") ? attrs["GroupQualifier"] : string.Empty));
            _currentTest.SetEventSubtype(this.SelectEventSubtype(attrs.ContainsKey("GroupQualifier") ? attrs["GroupQualifier"] : string.Empty));
            _currentTest.SetResponse1(attrs.ContainsKey("Response1") ? attrs["Response1"] : null);
            _currentTest.SetResponse2(attrs.ContainsKey("Response2") ? attrs["Response2"] : null);
            _currentTest.SetResponse3(attrs.ContainsKey("Response3") ? attrs["Response3"] : null);
        }

        /// <summary>
        /// Returns the text between the first "**" and the next one, or to the end of the string.
        /// "A**B" gives "B", "A**B**C" also gives "B", and text without "**" gives null.
        /// </summary>
        private string SelectEventSubtype(string value)
        {
            if (value == null)
            {
                return  null;
            }

            return value.Contains("**") ? value.Split(new[] { "**" }, StringSplitOptions.None)[1] : null;
        }

        private StructuredTestEventType SelectEventType(string groupQualifier)
        {
            return StructuredTestGroupQualifierConverter.ConvertFromBackup(groupQualifier);
        }

        /// <summary>
        /// Empty text maps to NONE. Without a special hash, ACTIVE is read as INCOMPLETE and other
        /// statuses pass through unchanged. With a special hash, the parsed status is kept as is.
        /// </summary>
        private StructuredTestStatus ReadStatus(string value, bool hasSpecialHash)
        {
            if (string.IsNullOrEmpty(value))
            {
                return StructuredTestStatus.NONE;
            }

            var statusParsed = EnumUtil.Parse<StructuredTestStatus>(value);
            return hasSpecialHash ? statusParsed : (statusParsed == StructuredTestStatus.ACTIVE) ? StructuredTestStatus.INCOMPLETE : statusParsed;
        }

        /// <summary>
        /// Matches the two qualifier strings exactly, with case. Anything else yields None, which
        /// ReadStructuredTest rejects.
        /// </summary>
        private StructuredTestType ReadStructuredTestType(string qualifier)
        {
            if ("Three Day".Equals(qualifier))
            {
                return StructuredTestType.ThreeDay;
            }
            else if ("Testing in Pairs".Equals(qualifier))
            {
                return StructuredTestType.Pair;
            }
            return StructuredTestType.None;
        }

        /// <summary>
        /// Writes into the action from the latest BOLUSADVICE or calculator tag; with no current
        /// action it throws NullReferenceException. All three attributes are required. EffectType
        /// must be a HeEventType name or number, and EffectAmount an integer.
        /// </summary>
        public void ReadEffect(BackupData data, Dictionary<string, string> attrs)
        {
            _currentAction.EffectType = (HeEventType)Enum.Parse(typeof(HeEventType), attrs["EffectType"]);
            _currentAction.EffectLabel = attrs["EffectLabel"];
            _currentAction.Effect = Convert.ToInt32(attrs["EffectAmount"]);
        }

        /// <summary>
        /// Returns true or throws DataIntegrityException; it never returns false. If the factory's
        /// SpecialHash of the stored checksum equals the stored special hash, the file is accepted
        /// without reading the text. Otherwise the reader is read to its end, so it must be a fresh
        /// reader over the same text ReadStream parsed. ReadStream must have run first, so that
        /// data.Checksum is filled.
        /// </summary>
        public bool VerifyChecksum(TextReader reader, BackupData data)
        {
            if (!string.IsNullOrEmpty(data.SpecialHash) && (_checksumFactory.SpecialHash(data.Checksum) == data.SpecialHash))
            {
                return true;
            }

            ChecksumCalculations calcs = this.CalculateChecksumsFromReader(reader);

            if (calcs.MatchesChecksum(data.Checksum))
            {
                return true;
            }

            // Logs the value from the file along with both computed digests before throwing.
            Logger.Log("Checksum failed: file(" + data.Checksum + ") calc(" + calcs.StandardChecksum + ", " + calcs.iBNChecksum + ")");
            throw new DataIntegrityException();
        }

        /// <summary>
        /// Hashes the text line by line into two digests, dropping lines that start, after
        /// trimming, with "&lt;CHECKSUM" or "&lt;/CHECKSUM". One digest adds "\n" after every line;
        /// the other joins lines with "\n" and has no final break. Example: lines "a",
        /// "&lt;CHECKSUM Value=\"x\"/&gt;" and "b" are hashed as "a\nb\n" and "a\nb". ReadLine
        /// strips the original line endings, so CR LF and LF files hash alike.
        /// </summary>
        private ChecksumCalculations CalculateChecksumsFromReader(TextReader reader)
        {
            using (IBuildChecksums xmlChecksummer = _checksumFactory.StartChecksum())
            {
                using (IBuildChecksums checksummer = _checksumFactory.StartChecksum())
                {
                    string line = null;

                    // Stays false until the first kept line, so the joined digest never begins
                    // with a line break.
                    bool addLb = false;

                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().StartsWith("<CHECKSUM") || line.Trim().StartsWith("</CHECKSUM"))
                        {
                            continue;
                        }

                        if (addLb)
                        {
                            checksummer.Update("\n");
                        }
                        else
                        {
                            addLb = true;
                        }

                        checksummer.Update(line);
                        xmlChecksummer.Update(line + "\n");
                    }

                    // The per-line digest becomes StandardChecksum and the joined digest becomes
                    // iBNChecksum.
                    return new ChecksumCalculations(xmlChecksummer.GetChecksum(), checksummer.GetChecksum());
                }
            }
        }

        /// <summary>
        /// Needs a current action whose advice type is set; a null RecType makes .Value throw
        /// InvalidOperationException. EAT reads ActualEat as carbs. DO_NOTHING and INJECT read
        /// ActualInject as insulin, where the text "null" in any letter case gives null. Other
        /// advice types are ignored.
        /// </summary>
        private void ReadActual(BackupData data, Dictionary<string, string> attrs)
        {
            if (_currentAction.RecType.Value == RecommendationAction.RecommendationType.EAT)
            {
                _currentAction.ActualCarbs = double.Parse(attrs["ActualEat"], CultureInfo.InvariantCulture);
            }
            else if (_currentAction.RecType.Value == RecommendationAction.RecommendationType.DO_NOTHING || _currentAction.RecType.Value == RecommendationAction.RecommendationType.INJECT)
            {
                double? insulin = !attrs["ActualInject"].Equals("null", StringComparison.OrdinalIgnoreCase) ? (double?)double.Parse(attrs["ActualInject"], CultureInfo.InvariantCulture) : null;
                _currentAction.ActualInsulin = insulin;
            }
        }

        /// <summary>
        /// Branches on the advice type the same way ReadActual does. For EAT, only the carb advice
        /// is read. For the injection types, each of the three amounts may be absent or "null".
        /// When no total is given but at least one part is, the total is the sum of the parts
        /// present. Example: AdviceBGInject 1.5 and AdviceCarbInject 2.0 with no total give 3.5,
        /// and 1.5 alone gives 1.5.
        /// </summary>
        private void ReadRecommendation(BackupData data, Dictionary<string, string> attrs)
        {
            if (_currentAction.RecType.Value == RecommendationAction.RecommendationType.EAT)
            {
                _currentAction.RecCarbEat = double.Parse(attrs["AdviceCarbEat"], CultureInfo.InvariantCulture);
            }
            else if (_currentAction.RecType.Value == RecommendationAction.RecommendationType.DO_NOTHING || _currentAction.RecType.Value == RecommendationAction.RecommendationType.INJECT)
            {
                double? total = attrs.ContainsKey("AdviceTotalInject") && string.Compare(attrs["AdviceTotalInject"], "null", StringComparison.OrdinalIgnoreCase) != 0 ? (double?)double.Parse(attrs["AdviceTotalInject"], CultureInfo.InvariantCulture) : null;
                
                double? bg = attrs.ContainsKey("AdviceBGInject") && string.Compare(attrs["AdviceBGInject"], "null", StringComparison.OrdinalIgnoreCase) != 0 ? (double?)double.Parse(attrs["AdviceBGInject"], CultureInfo.InvariantCulture) : null;
                double? carbs = attrs.ContainsKey("AdviceCarbInject") && string.Compare(attrs["AdviceCarbInject"], "null", StringComparison.OrdinalIgnoreCase) != 0 ? (double?)double.Parse(attrs["AdviceCarbInject"], CultureInfo.InvariantCulture) : null;

                // When the total and both parts are all missing, RecTotalInject keeps its earlier
                // value.
                if (total.HasValue)
                {
                    _currentAction.RecTotalInject = total;
                }
                else if (new double?[] { bg, carbs }.Any(v => v.HasValue))
                {
                    _currentAction.RecTotalInject = new double?[] { bg, carbs }.Where(v => v.HasValue).Select(v => v.Value).Sum();
                }

                // These two always overwrite, even with null, unlike the RECOMMENDED_* handlers,
                // which only fill values that are still empty.
                _currentAction.RecBgInject = bg;
                _currentAction.RecCarbInject = carbs;
            }
        }

        /// <summary>
        /// Creates the current action lazily and adds it to data only when it is created here.
        /// Missing input and output objects are filled in, so an action started by BOLUSADVICE gets
        /// them on the first calculator tag that follows.
        /// </summary>
        private void InitializeRecommendedAction(BackupData data)
        {
            if (_currentAction == null)
            {
                _currentAction = new RecommendationAction();
                data.RecommendationActions.Add(_currentAction);
            }

            if (_currentAction.CalcInput == null)
            {
                _currentAction.CalcInput = new BolusCalculatorAdviceInput();
            }

            if (_currentAction.CalcOutput == null)
            {
                _currentAction.CalcOutput = new BolusCalculatorAdviceOutput();
            }
        }

        /// <summary>
        /// Starts a new current action for every BOLUSADVICE and adds it to data at once, so the
        /// calculator, RECOMMENDATION, ACTUAL and EFFECT elements that follow attach to it.
        /// LogBook_UUID and Canceled are required, and AdviceType is optional. The timestamp falls
        /// back to the current time when Date or Time is missing.
        /// </summary>
        private void ReadBolusAdvice(BackupData data, Dictionary<string, string> attrs)
        {
            // Create a default current action
            _currentAction = new RecommendationAction();
            _currentAction.TimeStamp = this.GetCalendarFromAttributes(attrs);
            _currentAction.LogbookEntryUUID = attrs["LogBook_UUID"];
            _currentAction.FastActingInsulin = attrs.ContainsKey("FastActingInsulin") ? attrs["FastActingInsulin"] : null;

            if (attrs.ContainsKey("AdviceType"))
            {
                _currentAction.RecType = (RecommendationAction.RecommendationType)Enum.Parse(typeof(RecommendationAction.RecommendationType), attrs["AdviceType"]);
            }

            // A canceled advice stores the UserCanceled value in ActualCarbs. A later ACTUAL for
            // an EAT action would overwrite it.
            if (bool.Parse(attrs["Canceled"]))
            {
                _currentAction.ActualCarbs = RecommendationAction.UserCanceled;
            }

            // The action is added before the invalid-UUID check below, so it stays in data even
            // when the logbook part is skipped.
            data.RecommendationActions.Add(_currentAction);
            if (attrs.ContainsKey("BolusAdviceMode"))
            {
                if (attrs.ContainsKey("LogBook_UUID") && _invalidLogbookUuid.Contains(attrs["LogBook_UUID"]))
                {
                    return;
                }

                LogBookEntry entry = this.GetLogbookEntryFor(data, attrs);

                // Only the FixedMealDoseBolusAdvice mode changes the entry, and FixedMealType must
                // then name a FixedMeal value. Other modes still create the logbook entry if it is
                // missing.
                if (attrs["BolusAdviceMode"].Equals("FixedMealDoseBolusAdvice"))
                {
                    entry.Meal = Meal.WithFixedMeal((FixedMeal)Enum.Parse(typeof(FixedMeal), attrs["FixedMealType"]));
                }
            }
        }

        private void ReadRegisteredMeter(BackupData data, Dictionary<string, string> attrs)
        {
            string modelNumber = attrs["ModelNumber"];
            // When MeterType is absent, it is derived from the model number through the device
            // model mappings.
            MeterType meterType = attrs.ContainsKey("MeterType") ? EnumUtil.Parse<MeterType>(attrs["MeterType"]) : DeviceModelNumberMappings.GetDeviceModel(modelNumber).ToMeterType();
            var table = new RegisteredMeter(
                this.GetCalendarFromAttributes(attrs),
                attrs["MacAddress"],
                attrs["Manufacturer"],
                modelNumber,
                attrs["SerialNumber"],
                attrs.GetValue("HardwareRevision", null),
                attrs.GetValue("FirmwareRevision", null),
                attrs.GetValue("SoftwareRevision", null),
                meterType);
            // ModelNumber, MacAddress, Manufacturer, SerialNumber and RegisteredWithWeb are all
            // required. The revision attributes may be absent and then become null.
            table.RegisteredWithWeb = bool.Parse(attrs["RegisteredWithWeb"]);
            data.RegisteredMeters.Add(table);
        }

        /// <summary>
        /// Combines Date, in TimeZone if given or local time otherwise, with the hour, minute and
        /// second of a 24-hour Time. Returns the current time when either attribute is missing or
        /// Time does not parse. An unparseable Date instead throws from DateToDateTimeWrapper.
        /// </summary>
        private DateTimeWrapper GetCalendarFromAttributes(Dictionary<string, string> atts)
        {
            if (atts.ContainsKey("Time") && atts.ContainsKey("Date"))
            {
                TimeZoneId timeZone = atts.ContainsKey("TimeZone") ? this.GetTimeZone(atts["TimeZone"]) : TimeZoneId.Local;
                var date = DateToDateTimeWrapper(atts["Date"], timeZone);

                DateTimeWrapper time;
                if (InvariantDateTimeUtilities.TryParseTwentyFourHourTimeToDateTimeWrapper(atts["Time"], timeZone, out time))
                {
                    return date.Mutate(hour: time.HourOfDay, minute: time.Minute, second: time.Second);
                }
            }

            return DateTimeWrapper.Now;
        }

        private TimeZoneId GetTimeZone(string id)
        {
            return new TimeZoneId(id);
        }

        /// <summary>
        /// Sets the entry's time zone, only when one is given, and its timestamp. It then copies
        /// the timestamp to entry fields whose EntryId equals the entry's Id. Fields added earlier,
        /// such as QHS or Note fields, took the entry's timestamp at the moment they were created;
        /// this keeps them in step.
        /// </summary>
        private void SetLogBookEntryTime(Dictionary<string, string> atts, BackupData data, LogBookEntry entry)
        {
            if (atts.ContainsKey("TimeZone"))
            {
                entry.TimeZone = new TimeZoneId(atts["TimeZone"]);
            }

            entry.Timestamp = this.GetCalendarFromAttributes(atts);
            foreach (var entryField in data.EntryFields)
            {
                if (entryField.EntryId == entry.Id)
                {
                    entryField.TimeStamp = entry.Timestamp;
                }
            }
        }

        /// <summary>
        /// Reads only readings that carry a MacAddress; the ones without were listed as invalid in
        /// the first pass. LogBook_UUID, SequenceNumber and a parsable MacAddress are required for
        /// both corrupt and normal readings.
        /// </summary>
        private void ReadMeterReading(BackupData data, Dictionary<string, string> attrs)
        {
            if (!attrs.ContainsKey("MacAddress"))
            {
                return;
            }

            string uuid = attrs["LogBook_UUID"];
            var macAddress = new MacAddress(attrs["MacAddress"]);
            int sequence = int.Parse(attrs["SequenceNumber"], CultureInfo.InvariantCulture);
            DateTimeWrapper timeStamp = this.GetCalendarFromAttributes(attrs);
            
            //When dealing with MUR, base this on whether the LogBook_UUID matches corrupt_meter_reading
            if (uuid == "corrupt_meter_reading")
            {
                data.MeterReadings.Add(MeterReading.CorruptReading(macAddress, sequence, timeStamp));
            }
            else
            {
                // LowFlag and HighFlag are required. ControlFlag defaults to false and
                // MeasurementContextFlag to null when absent.
                var reading = new MeterReading
                {
                    ReadingDate = timeStamp,
                    MacAddress = macAddress,
                    SequenceNumber = sequence,
                    LogBookEntryUuid = uuid,
                    MeterFlagLO = bool.Parse(attrs["LowFlag"]),
                    MeterFlagHI = bool.Parse(attrs["HighFlag"]),
                    MeterControl = attrs.ContainsKey("ControlFlag") ? bool.Parse(attrs["ControlFlag"]) : false,
                    MeasurementContextFlag = !attrs.ContainsKey("MeasurementContextFlag") ? (MeterReading.ContextFlag?)null : ContextFlagConversion.FromBackup(attrs["MeasurementContextFlag"])
                };

                data.MeterReadings.Add(reading);
            }
        }

        /// <summary>
        /// Gets or creates the entry before looking at Type, so an unknown Type still leaves an
        /// empty entry in data.
        /// </summary>
        private void ReadBolusMedication(BackupData data, Dictionary<string, string> attrs)
        {

            if (attrs.ContainsKey("LogBook_UUID") && _invalidLogbookUuid.Contains(attrs["LogBook_UUID"]))
            {
                return;
            }

            LogBookEntry entry = this.GetLogbookEntryFor(data, attrs);

            if ("Insulin".Equals(attrs["Type"]))
            {
                Logger.Log<BackupFileParser>("Prescription");

                int insulinId = int.Parse(attrs["InsulinId"], CultureInfo.InvariantCulture);
                // IDs are upgraded through UnitBackupConversions before the lookup when this
                // parser's FileVersion is "1.0" or when InsulinConfiguration does not know the ID.
                if ((this.FileVersion == "1.0") || !InsulinConfiguration.IsValidId(insulinId))
                {
                    insulinId = UnitBackupConversions.UpgradeAmazonIdToBlueNileId(insulinId);
                }

                InsulinType insulinType = InsulinConfiguration.ForId(insulinId);

                int insulinSlot = int.Parse(attrs["InsulinSlot"], CultureInfo.InvariantCulture);

                // Slot 1 is bolus, slot 2 is basal, and any other number is Other.
                InsulinSlotType slotType = InsulinSlotType.Other;
                if (insulinSlot == 1)
                {
                    slotType = InsulinSlotType.Bolus;
                }

                if (insulinSlot == 2)
                {
                    slotType = InsulinSlotType.Basal;
                }

                entry.Insulin = new InsulinDose(insulinType, decimal.Parse(attrs["Dose"], CultureInfo.InvariantCulture), slotType);
            }
            else if ("Prescription".Equals(attrs["Type"]))
            {
                Logger.Log<BackupFileParser>("Prescription");
                // A Prescription becomes a medication entry field numbered by its position in
                // data.EntryFields. It takes the entry's timestamp as it stands at this moment.
                var entryField = new EntryField(data.EntryFields.Count + 1, int.Parse(attrs["ValueId"], CultureInfo.InvariantCulture), attrs["DoseQualifier"], entry.Timestamp, EntryField.EntryFieldType.Medication);

                data.EntryFields.Add(entryField);
                Logger.Log<BackupFileParser>("Prescription => " + entryField.Value);
            }
        }

        /// <summary>
        /// Each recognised Type replaces the entry's Meal, so a later FOODDATA for the same ValueId
        /// wins. Unrecognised types leave Meal unchanged but still create the entry.
        /// </summary>
        private void ReadFoodData(BackupData data, Dictionary<string, string> attrs)
        {
            if (attrs.ContainsKey("LogBook_UUID") && _invalidLogbookUuid.Contains(attrs["LogBook_UUID"]))
            {
                return;
            }

            LogBookEntry entry = this.GetLogbookEntryFor(data, attrs);

            if ("Carbs".Equals(attrs["Type"]))
            {
                entry.Meal = Meal.WithCarbAmount(new Carb(decimal.Parse(attrs["Value"], CultureInfo.InvariantCulture), CarbUnit.Grams));
            }
            else if ("Calories".Equals(attrs["Type"]))
            {
                entry.Meal = Meal.WithCalorieAmount(new Calorie(decimal.Parse(attrs["Value"], CultureInfo.InvariantCulture)));
            }
            else if ("MealSize".Equals(attrs["Type"]))
            {
                entry.Meal = Meal.WithSize(UnitBackupConversions.ToMealSize(attrs["Value"]));
            }
        }

        /// <summary>
        /// The measurements for one logbook entry arrive as separate elements that share a ValueId,
        /// and each kind fills a different part of that entry. Unrecognised types still create the
        /// entry.
        /// </summary>
        private void ReadSpotMeasuredData(BackupData data, Dictionary<string, string> attrs)
        {
            if (attrs.ContainsKey("LogBook_UUID") && _invalidLogbookUuid.Contains(attrs["LogBook_UUID"]))
            {
                return;
            }

            LogBookEntry entry = this.GetLogbookEntryFor(data, attrs);

            if ("bG".Equals(attrs["Type"]))
            {
                // bG values are always read as mg/dL here, whatever BGDisplayUnit says.
                entry.BgValue.DomainValue = new Bg(decimal.Parse(attrs["Value"], CultureInfo.InvariantCulture), BloodGlucoseUnit.Mgdl);
            }
            else if ("Weight".Equals(attrs["Type"]))
            {
                entry.Weight = new Weight(decimal.Parse(attrs["Value"], CultureInfo.InvariantCulture), WeightUnit.Kg);
            }
            else if ("BloodPressure".Equals(attrs["Type"]))
            {
                // Blood pressure comes as "systolic|diastolic" in kPa, for example "16.0|10.7". A
                // value without "|" throws IndexOutOfRangeException.
                var bloodPressureValues = attrs["Value"].Split('|');
                entry.BloodPressure = new BloodPressure
                {
                    Systolic = new Bp(decimal.Parse(bloodPressureValues[0], CultureInfo.InvariantCulture), BloodPressureUnit.Kpa),
                    Diastolic = new Bp(decimal.Parse(bloodPressureValues[1], CultureInfo.InvariantCulture), BloodPressureUnit.Kpa)
                };
            }
            else if ("QEL".Equals(attrs["Type"]))
            {
                // Needs an EnergyLevels list from an earlier USERLIST; otherwise
                // KeyNotFoundException is thrown. Example: with the list Low, Medium, High, the
                // value "Medium" is index 1 and becomes EnergyLevelType value 2.
                int energyLevelIndex = data.Lists["EnergyLevels"].IndexOf(attrs["Value"]);
                if (energyLevelIndex != -1)
                {
                    var energyLevelType = (EnergyLevelType)(energyLevelIndex + 1);
                    // A position that is not a defined EnergyLevelType becomes 0. An item that is
                    // not in the list leaves the entry unchanged.
                    entry.EnergyLevelType = (EnergyLevelType)(Enum.GetValues(typeof(EnergyLevelType)).Cast<EnergyLevelType>().Contains(energyLevelType) ? (int)energyLevelType : 0);
                }
            }
            else if ("QHS".Equals(attrs["Type"]))
            {
                Logger.Log<BackupFileParser>("QHS");

                var entryField = new EntryField(data.EntryFields.Count + 1, int.Parse(attrs["ValueId"], CultureInfo.InvariantCulture), attrs["Value"], entry.Timestamp, EntryField.EntryFieldType.Healthstate);

                data.EntryFields.Add(entryField);
            }
            else if ("Note".Equals(attrs["Type"]))
            {
                Logger.Log<BackupFileParser>("Note");

                var entryField = new EntryField(data.EntryFields.Count + 1, int.Parse(attrs["ValueId"], CultureInfo.InvariantCulture), attrs["Value"], entry.Timestamp, EntryField.EntryFieldType.Note);

                data.EntryFields.Add(entryField);
            }
            else if ("EventType".Equals(attrs["Type"]))
            {
                var temp = attrs["Value"];

                // Event names are matched case-insensitively through BgEventMap, and unknown names
                // become None.
                entry.BgEventValue = FromValue(temp);

                // Only the EventType element sets the entry's timestamp and marks it Verified.
                // Other entries keep whatever timestamp they were created with.
                SetLogBookEntryTime( attrs, data, entry );

                entry.Verified = true;
            }
            else if ("Exercise".Equals(attrs["Type"]))
            {
                // The exercise type is built from ValueQualifier with the current time; it is not
                // looked up in data.Exercises. Intensity defaults to NONE, and Duration is set
                // only when present.
                var exercise = new Exercise
                {
                    Type = new ExerciseType
                    {
                        Title = attrs["ValueQualifier"],
                        Created = DateTimeWrapper.Now
                    }
                };

                if (attrs.ContainsKey("Intensity"))
                {
                    exercise.Intensity = (Exercise.IntensityType)Enum.Parse(typeof(Exercise.IntensityType), attrs["Intensity"]);
                }
                else
                {
                    exercise.Intensity = Exercise.IntensityType.NONE;
                }

                if (attrs.ContainsKey("Duration"))
                {
                    exercise.Duration = int.Parse(attrs["Duration"], CultureInfo.InvariantCulture);
                }

                entry.Exercise = exercise;
            }
        }

        private static BgEvent FromValue(string oldValue)
        {
            oldValue = oldValue.ToUpperInvariant();
            return BgEventMap.ContainsKey(oldValue) ? BgEventMap[oldValue] : BgEvent.None;
        }

        /// <summary>
        /// Keys are upper case, which FromValue depends on. The map is public, static and mutable,
        /// so a change to it affects every parser instance.
        /// </summary>
        public static Dictionary<string, BgEvent> BgEventMap = new Dictionary<string, BgEvent>
        {
            { "BREAKFAST_PRE", BgEvent.BreakfastBefore },
            { "BREAKFAST_POST", BgEvent.BreakfastAfter },
            { "LUNCH_PRE", BgEvent.LunchBefore },
            { "LUNCH_POST", BgEvent.LunchAfter },
            { "DINNER_PRE", BgEvent.DinnerBefore },
            { "DINNER_POST", BgEvent.DinnerAfter },
            { "SNACK_PRE", BgEvent.SnackBefore },
            { "SNACK_POST", BgEvent.SnackAfter },
            { "BEDTIME", BgEvent.Bedtime },
            { "FASTING", BgEvent.Fasting },
            { "OTHER", BgEvent.Other },
            { "EXERCISE_PRE", BgEvent.ExerciseBefore },
            { "EXERCISE_POST", BgEvent.ExerciseAfter },
            { "HIGH_BG", BgEvent.HighBg },
            { "HIGH_BG_POST", BgEvent.HighBgAfter },
            { "LOW_BG", BgEvent.LowBg },
            { "LOW_BG_POST", BgEvent.LowBgAfter },
            { "INSULIN_PRE", BgEvent.InsulinBefore },
            { "INSULIN_POST", BgEvent.InsulinAfter },
            { "NONE", BgEvent.None }
        };

        /// <summary>
        /// Entries are keyed by ValueId, and elements without one share the empty-string key and
        /// therefore the same entry. A new entry gets Id count + 1 and event Other, and is always
        /// valid for recommendation. It is advisor-eligible only when a special hash was read
        /// earlier. Its UUID comes from LogBook_UUID or from a new GUID.
        /// </summary>
        private LogBookEntry GetLogbookEntryFor(BackupData data, Dictionary<string, string> attrs, bool createIfMissing = true)
        {
            string key = attrs.ContainsKey("ValueId") ? attrs["ValueId"] : string.Empty;
            if (data.HasEntry(key))
            {
                return data.GetEntry(key);
            }

            if (createIfMissing)
            {
                var logBookEntry = new LogBookEntry(_displayUnits) { BgEventValue = BgEvent.Other, Id = data.LogbookEntries.Count + 1};
                if (data.SpecialHash != null)
                {
                    logBookEntry.ValidForRecommendation = true;
                    logBookEntry.AdvisorEligible = true;
                }
                else
                {
                    logBookEntry.ValidForRecommendation = true;
                }

                // In case if the logbook uuid is not present in the entry - create it
                if (!attrs.ContainsKey("LogBook_UUID"))
                {
                    logBookEntry.Uuid = Guid.NewGuid().ToString();
                }
                else
                {
                    logBookEntry.Uuid = attrs["LogBook_UUID"];
                }

                data.AddEntry(key, logBookEntry);
                return logBookEntry;
            }

            return null;
        }

        private void ReadListElement(BackupData data, Dictionary<string, string> attrs)
        {
            // Items are added only while the current list exists in data.Lists; the typed lists
            // below are filled whether or not this check passes.
            if (data.Lists.ContainsKey(_lastStartedList))
            {
                data.Lists[_lastStartedList].Add(attrs["Item"]);
            }

            // List names are compared ignoring case here, while data.Lists is looked up with the
            // exact name.
            if (string.Equals("HealthStates", _lastStartedList, StringComparison.OrdinalIgnoreCase))
            {
                // Health states and exercise types get the local epoch as their creation time, and
                // Effect defaults to 0 when absent.
                var healthState = new HealthEvent
                {
                    Title = attrs["Item"],
                    Created = DateTimeWrapper.LocalEpoch,
                    Effect = int.Parse(attrs.ContainsKey("Effect") ? attrs["Effect"] : "0", CultureInfo.InvariantCulture)
                };

                data.HealthStates.Add(healthState);
            }

            if (string.Equals("Exercises", _lastStartedList, StringComparison.OrdinalIgnoreCase))
            {
                var lastExercise = new ExerciseType
                {
                    Title = attrs["Item"],
                    Created = DateTimeWrapper.LocalEpoch,
                    Effect = int.Parse(attrs.ContainsKey("Effect") ? attrs["Effect"] : "0", CultureInfo.InvariantCulture)
                };

                data.Exercises.Add(lastExercise);
            }

            if (string.Equals("Insulins", _lastStartedList, StringComparison.OrdinalIgnoreCase))
            {
                string name = attrs["Item"];
                if (attrs.ContainsKey("ElementInfo1"))
                {
                    // For example, Item "X" with ElementInfo1 "Y" gives the name "X (Y)".
                    name = string.Format("{0} ({1})", name, attrs["ElementInfo1"]);
                }

                int insulinId = int.Parse(attrs["Position"], CultureInfo.InvariantCulture);
                // Unlike ReadBolusMedication, only the FileVersion check applies here; unknown IDs
                // are not upgraded.
                if (this.FileVersion == "1.0")
                {
                    insulinId = UnitBackupConversions.UpgradeAmazonIdToBlueNileId(insulinId);
                }

                data.Insulins.Add(new InsulinType(name, insulinId));
            }
        }

        /// <summary>
        /// A second list with the same name replaces the first with a new empty list, dropping its
        /// items.
        /// </summary>
        private void ReadUserList(BackupData data, Dictionary<string, string> attrs)
        {
            data.Lists[attrs["Name"]] = new List<string>();
            _lastStartedList = attrs["Name"];
        }

        /// <summary>
        /// Converts a 12-hour clock hour to a 24-hour one: "3" with PM gives 15, "12" with PM gives
        /// 12, "12" with AM gives 0, and "3" with AM gives 3. The meridian must be exactly "AM" or
        /// "PM"; any other text leaves the hour as written.
        /// </summary>
        private static int DecodeHours(string hourString, string meridianString)
        {
            var hourInt = int.Parse(hourString, CultureInfo.InvariantCulture);
            bool isPm = (hourInt != 12) && (meridianString == "PM");
            bool isMidnight = (hourInt == 12) && (meridianString == "AM");
            if (isPm)
            {
                hourInt += 12;
            }
            else if (isMidnight)
            {
                hourInt = 0;
            }

            return hourInt;
        }

        /// <summary>
        /// Splits on colon and space, so "07:30 PM" gives 19:30. Text without a meridian part
        /// throws IndexOutOfRangeException.
        /// </summary>
        private Time DecodeTime(string time)
        {
            string[] temp = time.Split(new[] { ':', ' ' });
            var hour = DecodeHours(temp[0], temp[2]);
            var minute = int.Parse(temp[1], CultureInfo.InvariantCulture);
            return new Time(hour, minute);
        }

        private Bg DecodeBg(Dictionary<string, string> attrs, string valueName)
        {
            return new Bg(decimal.Parse(attrs[valueName], CultureInfo.InvariantCulture), BloodGlucoseUnit.Mgdl);
        }

        private Carb DecodeCarb(Dictionary<string, string> attrs, string valueName)
        {
            return new Carb(decimal.Parse(attrs[valueName], CultureInfo.InvariantCulture), CarbUnit.Grams);
        }

        /// <summary>
        /// All seven attributes are required. Glucose values are read as mg/dL and carbs as grams,
        /// and TargetRange receives the upper bound first and the lower bound second.
        /// </summary>
        private void ReadTimeBlock(BackupData data, Dictionary<string, string> attrs)
        {
            var timeBlock = new TimeBlock
            {
                DesiredTime = this.DecodeTime(attrs["StartTime"]),
                TargetRange = new TargetRange(
                    this.DecodeBg(attrs, "UpperRange"),
                    this.DecodeBg(attrs, "LowRange")),
                CarbRatioCarb = this.DecodeCarb(attrs, "CarbAmount"),
                CarbRatioInsulin = decimal.Parse(attrs["CarbInsulin"], CultureInfo.InvariantCulture),
                InsulinSensitivityInsulin = decimal.Parse(attrs["InsulinAmount"], CultureInfo.InvariantCulture),
                InsulinSensitivityBg = this.DecodeBg(attrs, "InsulinbG")
            };
            data.TimeBlocks.Add(timeBlock);
        }

        /// <summary>
        /// Unknown setting names are ignored, but SettingValue must exist for every setting.
        /// BGDisplayUnit gives mg/dL only for "mg/dl" in any letter case and mmol/L for anything
        /// else. Flag settings are true only for "true" in any letter case. Numeric settings use
        /// the invariant culture.
        /// </summary>
        private void ReadSetting(BackupData data, Dictionary<string, string> attrs)
        {
            string settingValue = attrs["SettingValue"];
            switch (attrs["SettingName"])
            {
                case "BGDisplayUnit": data.BGDisplayUnit = (settingValue != null && settingValue.ToLowerInvariant() == "mg/dl") ? BloodGlucoseUnit.Mgdl : BloodGlucoseUnit.Mmoll; break;
                case "PreprandialLow": data.PreprandialLow = settingValue; break;
                case "PreprandialHigh": data.PreprandialHigh = settingValue; break;
                case "PostprandialLow": data.PostprandialLow = settingValue; break;
                case "PostprandialHigh": data.PostprandialHigh = settingValue; break;
                case "HyperglycemiaLevel": data.HyperglycemiaLevel = settingValue; break;
                case "HypoglycemiaLevel": data.HypoglycemiaLevel = settingValue; break;
                case "BPDisplayUnit": data.BpDisplayUnit = settingValue; break;
                case "CarbDisplayUnit": data.CarbDisplayUnit = settingValue; break;
                case "CalorieDisplayUnit": data.CalorieDisplayUnit = settingValue; break;
                case "WeightDisplayUnit": data.WeightDisplayUnit = settingValue; break;
                case "HCPCodeValidated": data.HCPCodeValidation = settingValue.ToLowerInvariant() == @"true"; break;
                case "FmdbaHcpCodeValidation": data.FmdbaHcpCodeValidation = settingValue.ToLowerInvariant() == @"true"; break;
                case "UseFixedMealAdvisor": data.UseFixedMealAdvisor = settingValue.ToLowerInvariant() == @"true"; break;
                case "MealRise": data.MealRise = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
                case "SnackSize": data.SnackSize = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
                case "ActingTime": data.ActingTime = settingValue; break;
                case "OffsetTime": data.OffsetTime = settingValue; break;
                case "MaxBolus": data.MaxBolus = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
                case "FastActingInsulin":
                    {
                        // This int.Parse uses the current culture. IDs that InsulinConfiguration
                        // rejects are upgraded whatever the file version.
                        int id = int.Parse(settingValue);
                        if (!InsulinConfiguration.IsValidId(id))
                        {
                            id = UnitBackupConversions.UpgradeAmazonIdToBlueNileId(id);
                        }

                        data.FastActingInsulinId = id;
                        break;
                    }

                case "InsulinIncrement": data.InsulinIncrement = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
                case "HypoLimit": data.HypoLimit = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
                case "FixedMealBreakfast": data.FixedMealBreakfast = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
                case "FixedMealLunch": data.FixedMealLunch = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
                case "FixedMealDinner": data.FixedMealDinner = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
                case "FixedMealSnack": data.FixedMealSnack = double.Parse(settingValue, CultureInfo.InvariantCulture); break;
            }
        }

        /// <summary>
        /// A missing ProductType gives an empty string and never throws.
        /// </summary>
        private void ReadProductId(BackupData data, Dictionary<string, string> attrs)
        {
            data.ProductType = UncheckedAttribute(attrs, "ProductType");
        }

        /// <summary>
        /// Stored as written; VerifyChecksum compares it without regard to case. A later CHECKSUM
        /// element replaces it.
        /// </summary>
        private void ReadChecksum(BackupData data, Dictionary<string, string> attrs)
        {
            data.Checksum = attrs["Value"];
        }

        /// <summary>
        /// A missing or unsupported FileVersion throws IllegalVersionException, and a missing or
        /// unsupported ProductName throws IllegalProductNameException. Either one stops ReadStream.
        /// </summary>
        private void ReadFileOrigin(BackupData data, Dictionary<string, string> attrs)
        {
            data.FileVersion = CheckedAttributeStarts(
                attrs, 
                "FileVersion", 
                SupportedFileVersionStrings, 
                m => new IllegalVersionException(m));

            data.ProductName = CheckedAttribute(
                attrs,
                "ProductName",
                SupportedProductnameAc360mobile,
                m => new IllegalProductNameException(m));
        }
        
        private static string UncheckedAttribute(
            IDictionary<string, string> attrs, 
            string attrName)
        {
            if (attrs.ContainsKey(attrName))
            {
                return attrs[attrName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Passes when the value starts with any allowed prefix. On failure the factory receives
        /// the actual value, or an empty string when the attribute is missing.
        /// </summary>
        private static string CheckedAttributeStarts(
            IDictionary<string, string> attrs, 
            string attrName, 
            IEnumerable<string> allowedValues, 
            Func<string, Exception> buildOut)
        {
            if (!attrs.ContainsKey(attrName) || !allowedValues.Any(e => attrs[attrName].StartsWith(e)))
            {
                string val = attrs.ContainsKey(attrName) ? attrs[attrName] : string.Empty;
                throw buildOut(val);
            }

            return attrs[attrName];
        }

        /// <summary>
        /// Requires exact ordinal equality with one allowed value, otherwise it fails the same way
        /// as the prefix check.
        /// </summary>
        private static string CheckedAttribute(
            IDictionary<string, string> attrs,
            string attrName,
            IEnumerable<string> allowedValues,
            Func<string, Exception> buildOut)
        {
            if (!attrs.ContainsKey(attrName) || !allowedValues.Any(e => e == attrs[attrName]))
            {
                string val = attrs.ContainsKey(attrName) ? attrs[attrName] : string.Empty;
                throw buildOut(val);
            }

            return attrs[attrName];
        }

        /// <summary>
        /// Tries the year-month-day format with dashes first, then DateFormats.NumericDateFormat,
        /// both with the invariant culture. The first failure is silent; the second is logged and
        /// rethrown. A null string makes ParseExact throw ArgumentNullException, which neither
        /// catch handles.
        /// </summary>
        private DateTimeWrapper DateToDateTimeWrapper(string display, TimeZoneId timeZone)
        {
            try
            {
                return new DateTimeWrapper(DateTime.ParseExact(display, "yyyy-MM-dd", CultureInfo.InvariantCulture), timeZone);
            }
            catch (FormatException)
            {
            }

            try
            {
                return new DateTimeWrapper(DateTime.ParseExact(display, DateFormats.NumericDateFormat, CultureInfo.InvariantCulture), timeZone);
            }
            catch (FormatException ex)
            {
                Logger.Log<BackupFileParser>("Unable to parse date.", ex);
                throw;
            }
        }
    }
}
