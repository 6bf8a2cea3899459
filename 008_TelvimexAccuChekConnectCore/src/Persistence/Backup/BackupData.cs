/*
 * Holds the settings and record lists of a backup, plus two lookup tables that tie logbook entries
 * and entry times to string ids. The constructor creates every collection, so callers can add
 * items without null checks. AddEntry keeps LogbookEntries and the id table in step, and HasEntry,
 * GetEntry and GetEntryTime read that state back by id. An unknown id yields false or null rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Extensions.Dictionary;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    public class BackupData
    {
        // SETTINGS
        public string ActingTime { get; set; }
        public BloodGlucoseUnit BGDisplayUnit { get; set; }
        public string BpDisplayUnit { get; set; }
        public string CarbDisplayUnit { get; set; }
        public string CalorieDisplayUnit { get; set; }
        public string Checksum { get; set; }
        public String SpecialHash { get; set; }
        public bool Override { get; set; }
        public int FastActingInsulinId { get; set; }
        public string FileVersion { get; set; }
        public bool HCPCodeValidation { get; set; }
        public bool FmdbaHcpCodeValidation { get; set; }
        public bool UseFixedMealAdvisor { get; set; }
        public string HyperglycemiaLevel { get; set; }
        public string HypoglycemiaLevel { get; set; }
        public double HypoLimit { get; set; }
        public double InsulinIncrement { get; set; }
        public double MaxBolus { get; set; }
        public double MealRise { get; set; }
        public string OffsetTime { get; set; }
        public string PreprandialLow { get; set; }
        public string PreprandialHigh { get; set; }
        public string PostprandialLow { get; set; }
        public string PostprandialHigh { get; set; }
        public string ProductName { get; set; }
        public string ProductType { get; set; }
        public string ProductVersion { get; set; }
        public double SnackSize { get; set; }

        public double FixedMealBreakfast { get; set; }
        public double FixedMealLunch { get; set; }
        public double FixedMealDinner { get; set; }
        public double FixedMealSnack { get; set; }

        public string WeightDisplayUnit { set; get; }
        public bool BolusAdviceDeclared { get; set; }
        public bool Append { get; set; }
        public List<TimeBlock> TimeBlocks { get; set; }

        public Dictionary<string, List<string>> Lists { get; set; }

        /// <summary> Recordings of occasions on which a health state occurred. </summary>
        public List<HealthEvent> HealthStates { get; private set; }
        public List<ExerciseType> Exercises { get; private set; }
        public List<LogBookEntry> LogbookEntries { get; private set; }
        public List<EntryField> EntryFields { get; private set; }
        public List<InsulinType> Insulins { get; private set; }

        /// <summary> Recordings of meter readings (basic vitals). </summary>
        public List<MeterReading> MeterReadings { get; private set; }
        
        public List<RegisteredMeter> RegisteredMeters { get; private set; }

        public List<RecommendationAction> RecommendationActions { get; private set; }
        public List<StructuredTest> StructuredTests { get; private set; }
        public List<Day> Days { get; private set; }
        public String WebUrl { get; set; }
        public String WebBrowserUrl { get; set; }
        public String RegistrationUrl { get; set; }
        public String ActivationUrl { get; set; }
        public String GoogleAnalyticsAndroid { get; set; }
        public String GoogleAnalyticsiOS { get; set; }
        /// <summary>
        /// Nullable, so a backup that never set this value can be told apart from one that set it
        /// to false.
        /// </summary>
        public Boolean? ValidateSSL { get; set; }

        /// <summary>
        /// Keyed by the UUID that EntryTime.GetEntryUUID returns; filled by AddEntryTime and read
        /// by GetEntryTime.
        /// </summary>
        public Dictionary<string, EntryTime> _entryTimes { get; private set; }
        /// <summary>
        /// Maps each valueId to the logbook entry last stored for it by AddEntry; HasEntry and
        /// GetEntry look ids up here.
        /// </summary>
        public Dictionary<string, LogBookEntry> _memberIds { get; private set; }

        public string DiagnosticMeterDeltas { get; set; }
        /// <summary>
        /// Nullable like the other timekeeper value, so a missing reading stays null instead of
        /// becoming zero.
        /// </summary>
        public Int64? DiagnosticTimeKeeperGmt { get; set; }
        public Int64? DiagnosticTimeKeeperEt { get; set; }
        public string DiagnosticTimeKeeperKey { get; set; }
        
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public BackupData()
        {
            TimeBlocks = new List<TimeBlock>();
            Lists = new Dictionary<string, List<string>>();
            HealthStates = new List<HealthEvent>();
            Exercises = new List<ExerciseType>();
            LogbookEntries = new List<LogBookEntry>();
            EntryFields = new List<EntryField>();
            Insulins = new List<InsulinType>();
            MeterReadings = new List<MeterReading>();
            RegisteredMeters = new List<RegisteredMeter>();
            RecommendationActions = new List<RecommendationAction>();
            StructuredTests = new List<StructuredTest>();
            Days = new List<Day>();
            _memberIds = new Dictionary<string, LogBookEntry>();
            _entryTimes = new Dictionary<string, EntryTime>();
        }

        public bool HasEntry(string valueId)
        {
            return _memberIds.ContainsKey(valueId);
        }

        public void AddEntryTime(EntryTime et)
        {
            // The indexer overwrites, so a second EntryTime with the same UUID replaces the first
            // instead of throwing.
            _entryTimes[et.GetEntryUUID()] = et;
        }

        public void AddEntry(string valueId, LogBookEntry entry)
        {
            // The list gets an entry only the first time its id is seen, while the table always
            // takes the newest one. For example, AddEntry("7", a) then AddEntry("7", b) leaves
            // LogbookEntries holding only a, while GetEntry("7") returns b. A null valueId makes
            // the dictionary throw ArgumentNullException.
            if (!this.HasEntry(valueId))
                this.LogbookEntries.Add(entry);
            this._memberIds[valueId] = entry;
        }

        /// <summary>
        /// Returns a logbook entry which matches the given valueId from the imported xml file,
        /// null if there is no such entry.
        /// </summary>
        /// <param name="valueId">id of the entry</param>
        /// <returns> the entry with such valueId</returns>
        public LogBookEntry GetEntry(string valueId)
        {
            return _memberIds.GetValue(valueId, null);
        }

        public EntryTime GetEntryTime(string logbookUuid)
        {
            // Checks the key before indexing, so a missing UUID returns null instead of raising
            // KeyNotFoundException.
            return _entryTimes.ContainsKey(logbookUuid) ? _entryTimes[logbookUuid] : null;
        }
    }
}
