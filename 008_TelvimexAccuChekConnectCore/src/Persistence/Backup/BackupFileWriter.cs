/*
 * Turns a BackupData snapshot into a tagged text document on a TextWriter and seals it with a
 * checksum. WriteTo starts a fresh checksum builder and stores the writer in a field. The IMPORT
 * root is then filled in a fixed order: file origin, data origin, settings, the logbook tags
 * followed by structured-test groupings, meter registrations and readings, diagnostics, and a
 * CHECKSUM tag just before the closing IMPORT. Every fragment except the CHECKSUM tag passes
 * through UpdateDigest, so the helpers work only while WriteTo holds both the writer and the
 * builder. Writing the medical section also changes entries in the passed data when a structured
 * test has unfinished days or pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using Telvimex.PclSupport;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    /// <summary>
    /// Provides methods to write data into the backup file.
    /// </summary>
    public class BackupFileWriter
    {
        /// <summary>
        /// The constant defines the product name
        /// </summary>
        private const string ProductName = "AccuChekConnectApp";
        /// <summary>
        /// The constant defines product uid
        /// </summary>
        private const string Uid = "ProductUID";

        /// <summary>
        /// The build checksum
        /// </summary>
        private IBuildChecksums _buildChecksum;
        /// <summary>
        /// The checksum factory
        /// </summary>
        private readonly ICreateChecksums _checksumFactory;
        /// <summary>
        /// The writer
        /// </summary>
        private TextWriter _writer;

        /// <summary>
        /// The active calculator
        /// </summary>
        private IActiveCalculator _activeCalculator;

        /// <summary>
        /// Dictionary to map BgEvents into their corresponding string
        /// </summary>
        private Dictionary<BgEvent, string> BgEventMap;

        /// <summary>
        /// The file version
        /// </summary>
        private IBackupFileVersion _fileVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupFileWriter"/> class.
        /// </summary>
        /// <param name="checksumFactory">The checksum factory.</param>
        /// <param name="activeCalculator">The active calculator.</param>
        /// <param name="fileVersion">The file version.</param>
        public BackupFileWriter(ICreateChecksums checksumFactory, IActiveCalculator activeCalculator, IBackupFileVersion fileVersion)
        {
            // The checksum factory is not used here. It is asked for a new builder on every
            // WriteTo call, so digests never carry over from one document to the next. The active
            // calculator is used later to derive each ACTIVE_INSULIN value.
            this._checksumFactory = checksumFactory;
            this._activeCalculator = activeCalculator;

            // Builds the reverse of the parser's lookup. The parser maps text to BgEvent values,
            // and this map goes from a BgEvent back to the same text.
            this.BgEventMap = new Dictionary<BgEvent, string>();
            foreach (var kvp in BackupFileParser.BgEventMap)
            {
                // Each parser value becomes a key here. Dictionary.Add throws on a repeated key,
                // so construction fails if two parser strings map to the same BgEvent.
                this.BgEventMap.Add(kvp.Value, kvp.Key);
            }

            // The file version object is read only when the FILEORIGIN tag is written, once per
            // document.
            this._fileVersion = fileVersion;
        }

        /// <summary>
        /// Writes backup data to a textwriter.
        /// </summary>
        /// <param name="data">The backup data.</param>
        /// <param name="writer">The writer.</param>
        public virtual void WriteTo(BackupData data, TextWriter writer)
        {
            // The using block disposes the builder when writing ends, including when a helper
            // throws part-way through. Text already written before such a failure stays in the
            // caller's writer without a CHECKSUM tag.
            using (this._buildChecksum = this._checksumFactory.StartChecksum())
            {
                // The writer lives in a field so every helper can reach it without a parameter.
                // For that reason one instance can produce only one document at a time; two
                // overlapping WriteTo calls would share the same writer and digest.
                this._writer = writer;
                WriteImportTag(data);
                // Flush pushes any buffered text to the underlying output before the writer is
                // released. The writer is not closed here, so the caller still owns it and must
                // dispose it.
                this._writer.Flush();
                // Once the field is cleared, any helper called outside WriteTo finds no writer to
                // write to.
                this._writer = null;
            }
        }

        /// <summary>
        /// Updates the digest with the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        private string UpdateDigest(string text)
        {
            // Feeds the fragment into the running checksum and returns the same string unchanged.
            // This lets a call be wrapped inside Write, so the hashed text and the written text
            // are always the same. Anything written without passing through here is left out of
            // the digest.
            this._buildChecksum.Update(text);
            return text;
        }               

        /// <summary>
        /// Writes the import tag.
        /// </summary>
        /// <param name="data">The data.</param>
        private void WriteImportTag(BackupData data)
        {
            const string tagImport = "IMPORT";

            // The opening IMPORT tag is the first text hashed. The section calls that follow set
            // the order of the whole document; moving one moves its section in the output.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tagImport)));
            this.WriteFileOriginTag(data);
            this.WriteDataOriginTag(data);
            this.WriteSettingsDataTag(data);
            this.WriteMedicalDataTag(data);
            this.WriteMeterDataTag(data);
            this.WriteDiagnosticDataTag(data);
            // The closing tag is built but not written yet. WriteChecksum hashes it first, so the
            // checksum covers the document end even though the CHECKSUM tag comes before it in the
            // file.
            string documentEnd = XmlGenerationTools.CloseTag(tagImport);
            this.WriteChecksum(documentEnd);
            // The closing tag is written without UpdateDigest, because WriteChecksum has already
            // added it to the digest before the value was taken.
            this._writer.Write(documentEnd);
        }

        /// <summary>
        /// Writes the meter data.
        /// </summary>
        /// <param name="data">The backup data.</param>
        private void WriteMeterDataTag(BackupData data)
        {
            // Write registered devices
            foreach (var meter in data.RegisteredMeters)
            {
                // Meter tags sit directly inside IMPORT with no wrapping section tag. All
                // registered meters are written before any meter reading, in the order the data
                // lists them.
                WriteRegisteredMeter(meter);
            }

            // Write meter readings
            foreach (var reading in data.MeterReadings)
            {
                WriteMeterReading(reading);
            }
        }

        /// <summary>
        /// Writes the diagnostic data.
        /// </summary>
        /// <param name="data">The diagnostics data.</param>
        private void WriteDiagnosticDataTag(BackupData data)
        {
            const string tagName = "DIAGNOSTICS";

            // DIAGNOSTICS holds exactly one TIMEKEEPER tag. Its four time-source and meter-delta
            // values are passed to Attribute as the data holds them, with no formatting done here.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tagName)));
            // The ProductUID attribute carries the fixed text "42" here, as it does in every tag
            // of this writer that includes that attribute.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("TIMEKEEPER", new string[]
                {
                    XmlGenerationTools.Attribute(Uid, "42"),
                    XmlGenerationTools.Attribute("TimeSourceGMT", data.DiagnosticTimeKeeperGmt),
                    XmlGenerationTools.Attribute("TimeSourceET", data.DiagnosticTimeKeeperEt),
                    XmlGenerationTools.Attribute("TimeSourceKey", data.DiagnosticTimeKeeperKey),
                    XmlGenerationTools.Attribute("MeterDeltas", data.DiagnosticMeterDeltas)
                })));
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(tagName)));
        }

        /// <summary>
        /// Writes the checksum tag into the document.
        /// </summary>
        /// <param name="documentEnd">The end of document data.</param>
        private void WriteChecksum(string documentEnd)
        {
            // The closing IMPORT tag is added to the digest before the value is read. The checksum
            // therefore covers everything from the opening tag through the document end, skipping
            // only the CHECKSUM tag itself.
            this.UpdateDigest(documentEnd);
            string checksum = this._buildChecksum.GetChecksum();

            const string checksumXmlName = "CHECKSUM";
            // This is written straight to the writer, not through UpdateDigest, so the CHECKSUM
            // tag is the one fragment the digest does not include; the value cannot cover itself.
            this._writer.Write(XmlGenerationTools.ClosedTag(checksumXmlName, 
                new string[]
                    {
                        XmlGenerationTools.Attribute("Value", checksum)
                    }));
        }

        /// <summary>
        /// Writes the medical data.
        /// </summary>
        /// <param name="data">The data.</param>
        private void WriteMedicalDataTag(BackupData data)
        {
            // The tests are split by type once, so three-day tests are handled before pair tests
            // in both the relabelling pass and the grouping pass. A structured test of any other
            // type matches neither filter and is skipped in this method.
            List<StructuredTest> threeDayTests = data.StructuredTests.Where(st => st.Type == StructuredTestType.ThreeDay).ToList();
            List<StructuredTest> pairTests = data.StructuredTests.Where(st => st.Type == StructuredTestType.Pair).ToList();

            // We iterate every test and every logbook entry twice because we want
            // to put all the logbook tags first in the file and then all the
            // group tags at the end.
            foreach (StructuredTest structuredTest in threeDayTests)
            {
                // First pass. Entries of unfinished days or pairs are relabelled before any
                // logbook tag is written. When those entries are written below, their EventType
                // already shows BgEvent.Other.
                this.RemovePartialDaysFromTest(data, structuredTest);
            }
            foreach (StructuredTest structuredTest in pairTests)
            {
                this.RemovePartialDaysFromTest(data, structuredTest);
            }

            // Second pass over the logbook. Each entry's own tags come first, then its bolus
            // advice block, then one tag per medication, health event and note. All of these carry
            // the entry's Id and LogBook_UUID, which ties them to the same entry.
            foreach (LogBookEntry entry in data.LogbookEntries)
            {
                this.WriteEntryTags(entry);
                // HasRecommendation gates the call, and WriteRecommendationTags also returns early
                // on a null RecommendationAction. An entry flagged with a recommendation but
                // holding none therefore writes no BOLUSADVICE element.
                if (entry.HasRecommendation)
                {
                    this.WriteRecommendationTags(data, entry, entry.RecommendationAction);
                }
                // Null and empty medication lists are both skipped. An entry without medications
                // writes no BOLUSMEDICATION tag of type Prescription, though its insulin dose may
                // still have produced one.
                if (entry.Medications != null 
                    && entry.Medications.Count() > 0)
                {
                    foreach (var medication in entry.Medications)
                    {
                        this.WriteMedication(medication, entry);
                    }
                }
                // Null and empty health-event lists are both skipped, so these QHS tags appear
                // only for entries that have events.
                if (entry.HealthEvents != null
                    && entry.HealthEvents.Count() > 0)
                {
                    foreach (var healthEvent in entry.HealthEvents)
                    {
                        this.WriteHealthState(healthEvent, entry);
                    }
                }
                // Notes follow the same rule: null or empty means no Note tags for this entry.
                if (entry.Notes != null
                    && entry.Notes.Count() > 0)
                {
                    foreach (var note in entry.Notes)
                    {
                        this.WriteNote(note, entry);
                    }
                }
            }

            // Last pass: one DATAGROUPING element per test, placed after every logbook tag. A test
            // with no completed day or pair writes nothing at all.
            foreach (StructuredTest structuredTest in threeDayTests)
            {
                this.WriteDataGroupingTag(structuredTest);
            }
            foreach (StructuredTest structuredTest in pairTests)
            {
                this.WriteDataGroupingTag(structuredTest);
            }
        }

        /// <summary>
        /// Removes the partial days from a structured test.
        /// </summary>
        /// <param name="data">The backup data.</param>
        /// <param name="test">The test to remove the partial days/pairs from.</param>
        private void RemovePartialDaysFromTest(BackupData data, StructuredTest test)
        {
            // Only days or pairs that are not completed are touched. Completed ones keep their
            // BgEvent and are later listed as group members.
            if (test.Type == StructuredTestType.ThreeDay)
            {
                // The cast relies on Type matching the concrete class; a test reporting ThreeDay
                // that is not a ThreeDayTest throws InvalidCastException here.
                foreach (Day day in ((ThreeDayTest)test).GetDays())
                {
                    if (!day.IsCompleted())
                    {
                        foreach (LogBookEntry logbookEntry in day.GetEntries())
                        {
                            // The entry object itself is changed, so the caller's test keeps
                            // BgEvent.Other after WriteTo returns. Every tag written later for
                            // this entry sees the new value.
                            logbookEntry.BgEventValue = BgEvent.Other;
                            // Entries are keyed by Id converted with the invariant culture, so the
                            // key text does not change with the device locale. An entry already
                            // present under that key is not added a second time.
                            if (!data.HasEntry(logbookEntry.Id.ToString(CultureInfo.InvariantCulture)))
                            {
                                data.AddEntry(
                                    logbookEntry.Id.ToString(CultureInfo.InvariantCulture),
                                    logbookEntry);
                            }
                        }
                    }
                }
            }
            else if (test.Type == StructuredTestType.Pair)
            {
                // In the pair branch, each side of a pair is handled on its own. An unfinished
                // pair whose pre-event entry exists but whose post-event entry is missing still
                // has its pre-event entry relabelled and added.
                foreach (EventPair pair in ((TipTest)test).GetEventPairs())
                {
                    if (!pair.IsCompleted())
                    {
                        LogBookEntry preEventEntry = pair.GetPreEventEntry();
                        // Either side of an unfinished pair may be null, so each entry is checked
                        // before it is relabelled or added.
                        if (preEventEntry != null)
                        {
                            preEventEntry.BgEventValue = BgEvent.Other;
                            if (!data.HasEntry(preEventEntry.Id.ToString(CultureInfo.InvariantCulture)))
                            {
                                data.AddEntry(
                                    preEventEntry.Id.ToString(CultureInfo.InvariantCulture),
                                    preEventEntry);
                            }
                        }
                        // The post-event side repeats the same relabel-and-add steps as the
                        // pre-event side, using the same invariant-culture Id key.
                        LogBookEntry postEventEntry = pair.GetPostEventEntry();
                        if (postEventEntry != null)
                        {
                            postEventEntry.BgEventValue = BgEvent.Other;
                            if (!data.HasEntry(postEventEntry.Id.ToString(CultureInfo.InvariantCulture)))
                            {
                                data.AddEntry(
                                    postEventEntry.Id.ToString(CultureInfo.InvariantCulture),
                                    postEventEntry);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a group tag for a test.
        /// </summary>
        /// <param name="test">The test.</param>
        private void WriteDataGroupingTag(StructuredTest test)
        {
            // The test counts as worth writing if at least one of its days or pairs is completed.
            // For example, a three-day test with days 1 and 2 complete and day 3 open is written.
            // A test with all three days open returns below without output.
            bool completedTest = false;
            if (test.Type == StructuredTestType.ThreeDay)
            {
                foreach (Day day in ((ThreeDayTest)test).GetDays())
                {
                    if (day.IsCompleted())
                    {
                        completedTest = true;
                    }
                }
            }
            else if (test.Type == StructuredTestType.Pair)
            {
                foreach (EventPair pair in ((TipTest)test).GetEventPairs())
                {
                    if (pair.IsCompleted())
                    {
                        completedTest = true;
                    }
                }
            }
            if (!completedTest)
            {
                return; // Do not output empty tests
            }

            const string nameOfTag = "DATAGROUPING";
            // Any type other than Pair is labelled "Three Day". Only Pair and ThreeDay tests reach
            // this method from WriteMedicalDataTag.
            string typeQualifier = XmlGenerationTools.Attribute("TypeQualifier", test.Type == StructuredTestType.Pair ? "Testing in Pairs" : "Three Day");
            // The pair-only attributes start as empty strings, so a three-day test passes empty
            // entries in their places in the attribute array.
            string groupQualifier = string.Empty;
            string response1 = string.Empty;
            string response2 = string.Empty;
            string response3 = string.Empty;

            if (test.Type == StructuredTestType.Pair)
            {
                // The group qualifier joins the converted event type and the subtype with two
                // asterisks. For example, a converted type "A" and subtype "B" give GroupQualifier
                // "A**B".
                string eventType = StructuredTestGroupQualifierConverter.ConvertToBackup(test.EventType.Value);
                groupQualifier = XmlGenerationTools.Attribute("GroupQualifier", eventType + "**" + test.GetEventSubtype());
                response1 = XmlGenerationTools.Attribute("Response1", test.GetResponse1());
                response2 = XmlGenerationTools.Attribute("Response2", test.GetResponse2());
                response3 = XmlGenerationTools.Attribute("Response3", test.GetResponse3());
            }
            // Status and start date are written for both test types. The status uses its own
            // ToString() text.
            string groupStatus = XmlGenerationTools.Attribute("GroupStatus", test.GetStatus().ToString());

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(nameOfTag,
                new string[]
                    {
                        XmlGenerationTools.Attribute("Type", "StructuredTest"),
                        typeQualifier,
                        groupQualifier,
                        groupStatus,
                        response1,
                        response2,
                        response3,
                        XmlGenerationTools.DateAttribute(test.GetStartDate())
                    })));

            // Members are written inside the still-open DATAGROUPING tag. Each branch casts by
            // Type, the same way RemovePartialDaysFromTest does.
            if (test.Type == StructuredTestType.ThreeDay)
            {
                this.WriteThreeDayGroupMemberships((ThreeDayTest)test);
            }
            else if (test.Type == StructuredTestType.Pair)
            {
                this.WriteTipGroupMemberships((TipTest)test);
            }

            // DATAGROUPING is closed only after all PERIOD children have been written and closed.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(nameOfTag)));
        }

        /// <summary>
        /// Writes information about the members of the ThreeDayTest group.
        /// </summary>
        /// <param name="test">The <see cref="ThreeDayTest"/>.</param>
        private void WriteThreeDayGroupMemberships(ThreeDayTest test)
        {
            // Cast<Day>() is applied when ToList enumerates. Every item GetDays returns must be a
            // Day, or InvalidCastException is thrown.
            List<Day> days = test.GetDays().Cast<Day>().ToList();
            if (days == null)
            {
                return;
            }
            // Every day gets a PERIOD element whether or not it is completed, so unfinished days
            // still appear with their status, date and number.
            for (var i = 0; i < days.Count; i++)
            {
                var day = days[i];
                this.WriteTestPeriod(day);
                var dayEntries = day.GetEntries();
                // Only completed days list their entries as GROUPMEMBER children. Entries of
                // unfinished days were relabelled to Other earlier and are left out here.
                if (day.IsCompleted())
                {
                    foreach (var dayEntry in dayEntries)
                    {
                        // Each member is named only by its entry Id in invariant text, with the
                        // fixed qualifier "Event".
                        this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("GROUPMEMBER",
                            new string[]
                                {
                                    XmlGenerationTools.Attribute("Id", dayEntry.Id.ToString(CultureInfo.InvariantCulture)),
                                    XmlGenerationTools.Attribute("MemberQualifier", "Event")
                                })));
                    }
                }
                // PERIOD is closed for every day, matching the open tag that WriteTestPeriod
                // writes on every pass of the loop.
                this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag("PERIOD")));
            }
        }

        /// <summary>
        /// Writes the test period.
        /// </summary>
        /// <param name="day">The <see cref="Day"/>.</param>
        private void WriteTestPeriod(Day day)
        {
            // The Value attribute is the day number in invariant text; for example, day 2 gives
            // "2". DayStatus uses the status's own ToString(), and the date comes from
            // XmlGenerationTools.DateAttribute.
            this._writer.Write(this.UpdateDigest(
                   XmlGenerationTools.OpenTag("PERIOD", new string[]
                    {
                        XmlGenerationTools.Attribute("DayStatus", day.GetStatus().ToString()),
                        XmlGenerationTools.DateAttribute(day.GetDate()),
                        XmlGenerationTools.Attribute("Value", day.GetDayNumber().ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes information about the members of the TipTest group.
        /// </summary>
        /// <param name="test">The <see cref="TipTest"/>.</param>
        private void WriteTipGroupMemberships(TipTest test)
        {
            // The same Cast and ToList pattern as for three-day tests. Every item must be an
            // EventPair, or InvalidCastException is thrown when the list is built.
            List<EventPair> eventPairs = test.GetEventPairs().Cast<EventPair>().ToList();
            if (eventPairs == null)
            {
                return;
            }

            for (var i = 0; i < eventPairs.Count; i++)
            {
                var eventPair = eventPairs[i];
                // Each EventPair is passed where a Day is expected, so its PERIOD tag takes
                // status, date and number from those same Day members.
                this.WriteTestPeriod(eventPair);
                // Only completed pairs list members. Both the pre-event and post-event entry are
                // used without null checks, so a completed pair must have both.
                if (eventPair.IsCompleted())
                {
                    List<LogBookEntry> entries = new List<LogBookEntry>();
                    entries.Add(eventPair.GetPreEventEntry());
                    entries.Add(eventPair.GetPostEventEntry());
                    foreach (LogBookEntry entry in entries)
                    {
                        // The qualifier defaults to "Before", and an entry that reports
                        // IsPostEvent switches it to "After". The label comes from the entry
                        // itself, not from its position in the list.
                        string beforeAfterQualifier = XmlGenerationTools.Attribute("MemberQualifier", "Before");
                        if (entry.IsPostEvent())
                        {
                            beforeAfterQualifier = XmlGenerationTools.Attribute("MemberQualifier", "After");
                        }

                        this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("GROUPMEMBER",
                            new string[]
                                {
                                    XmlGenerationTools.Attribute("Id", entry.Id.ToString(CultureInfo.InvariantCulture)),
                                    beforeAfterQualifier
                                })));
                    }
                }
                // PERIOD is closed for every pair, completed or not.
                this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag("PERIOD")));
            }
        }

        /// <summary>
        /// Writes BOLUS_ADVISE_FLAG tag.
        /// </summary>
        /// <param name="entry">The <see cref="LogBookEntry"/>.</param>
        private void WriteBolusAdviseFlag(LogBookEntry entry)
        {
            string tagName = "BOLUS_ADVISE_FLAG";
            // The eligibility flag is written as lower-case text; for example, True becomes
            // "true".
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                        XmlGenerationTools.Attribute("isAdvisable", entry.AdvisorEligible.ToString().ToLowerInvariant())
                    })));
        }

        /// <summary>
        /// Writes the concentration.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteConcentration(RecommendationAction recommendation)
        {
            string tagName = "BG_VALUE";
            // Each bolus helper writes one self-closing tag with a single attribute. The value is
            // formatted with the invariant culture, so decimals always use a dot; for example, 5.5
            // stays "5.5" even on a device with a comma locale.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Concentration",
                            recommendation.CalcInput.Concentration.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the user entered carb.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteUserEnteredCarb(RecommendationAction recommendation)
        {
            string tagName = "USER_ENTERED_CARB";
            // The carb amount is read from the calculator input, not from the logbook entry's
            // meal.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.CarbAmount.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the health percentage.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteHealthPercentage(RecommendationAction recommendation)
        {
            string tagName = "HEALTH_PERCENTAGE";
            // The health percentage is also taken from the calculator input and written as a plain
            // number.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.HealthPercentage.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the user selected correction bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteUserSelectedCorrectionBolus(RecommendationAction recommendation)
        {
            string tagName = "USER_SELECTED_CORRECTION_BOLUS";
            // User-selected and confirmed values are read from CalcInput, while recommended values
            // are read from CalcOutput.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.UserSelectedCorrectionBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the user selected meal bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteUserSelectedMealBolus(RecommendationAction recommendation)
        {
            string tagName = "USER_SELECTED_MEAL_BOLUS";
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.UserSelectedMealBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the user selected total bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteUserSelectedTotalBolus(RecommendationAction recommendation)
        {
            string tagName = "USER_SELECTED_TOTAL_BOLUS";
            // No user-selected total is stored, so it is summed from meal and correction. For
            // example, a 2.5 meal bolus plus a 1.5 correction bolus gives 4.
            var totalBolus = recommendation.CalcInput.UserSelectedMealBolus + recommendation.CalcInput.UserSelectedCorrectionBolus;
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            totalBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the recommended correction bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteRecommendedCorrectionBolus(RecommendationAction recommendation)
        {
            string tagName = "RECOMMENDED_CORRECTION_BOLUS";
            // The recommended correction comes from the calculator output.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.RecommendedCorrectionBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the recommended meal bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteRecommendedMealBolus(RecommendationAction recommendation)
        {
            string tagName = "RECOMMENDED_MEAL_BOLUS";
            // The recommended meal bolus also comes from the calculator output.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.RecommendedMealBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the recommended total bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteRecommendedTotalBolus(RecommendationAction recommendation)
        {
            string tagName = "RECOMMENDED_TOTAL_BOLUS";
            // Unlike the user-selected and confirmed totals, the recommended total is read
            // directly from the output rather than summed from its parts.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.RecommendedTotalBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the confirmed correction bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteConfirmedCorrectionBolus(RecommendationAction recommendation)
        {
            string tagName = "CONFIRMED_CORRECTION_BOLUS";
            // Confirmed values come from the calculator input, next to the user-selected ones.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.ConfirmedCorrectionBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the confirmed meal bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteConfirmedMealBolus(RecommendationAction recommendation)
        {
            string tagName = "CONFIRMED_MEAL_BOLUS";
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.ConfirmedMealBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the confirmed total bolus.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteConfirmedTotalBolus(RecommendationAction recommendation)
        {
            string tagName = "CONFIRMED_TOTAL_BOLUS";
            // The confirmed total is summed the same way as the user-selected total. For example,
            // a 3 meal bolus plus a 0.5 correction bolus gives 3.5.
            var totalBolus = recommendation.CalcInput.ConfirmedMealBolus + recommendation.CalcInput.ConfirmedCorrectionBolus;
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            totalBolus.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the carb suggestion.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteCarbSuggestion(RecommendationAction recommendation)
        {
            string tagName = "CARB_SUGGESTION";
            // The carb suggestion comes from the calculator output.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.CarbSuggestion.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the max allowed bg.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteMaxAllowedBg(RecommendationAction recommendation)
        {
            string tagName = "MAX_ALLOWED_BG";
            // The BG limits and targets in this group are all read from CalcOutput.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.MaxAllowedBG.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the currently allowed bg.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteCurrentlyAllowedBg(RecommendationAction recommendation)
        {
            string tagName = "CURRENTLY_ALLOWED_BG";
            // The currently allowed BG is taken from the output, next to the maximum allowed BG
            // written just before it.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.CurrentlyAllowedBG.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the current target.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteCurrentTarget(RecommendationAction recommendation)
        {
            string tagName = "CURRENT_TARGET";
            // The current target is an output value, not the lower or upper target setting written
            // at the end.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.CurrentTarget.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the correction meal increase.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteCorrectionMealIncrease(RecommendationAction recommendation)
        {
            string tagName = "CORRECTION_MEAL_INCREASE";
            // The correction meal increase comes from the output.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.CorrectionMealIncrease.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the correction delta bg.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteCorrectionDeltaBg(RecommendationAction recommendation)
        {
            string tagName = "CORRECTION_DELTA_BG";
            // The correction delta BG comes from the output and is written just before
            // ACTIVE_INSULIN.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.CorrectionDeltaBG.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the current delta bg.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteCurrentDeltaBg(RecommendationAction recommendation)
        {
            string tagName = "CURRENT_DELTA_BG";
            // The current delta BG comes from the output and is written just after ACTIVE_INSULIN.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcOutput.CurrentDeltaBG.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the carb ratio insulin.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteCarbRatioInsulin(RecommendationAction recommendation)
        {
            string tagName = "CARB_RATIO_INSULIN";
            // The carb ratio is written as two tags, the insulin part first and the carb part
            // second, both from CalcInput.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.CarbRatioInsulin.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the carb ratio carb.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteCarbRatioCarb(RecommendationAction recommendation)
        {
            string tagName = "CARB_RATIO_CARBS";
            // This is the carb half of the ratio written just above.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.CarbRatioCarb.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the insulin sesitivity insulin.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteInsulinSesitivityInsulin(RecommendationAction recommendation)
        {
            string tagName = "INSULIN_SENSITIVITY_INSULIN";
            // Insulin sensitivity is split the same way: insulin part first, then the BG part.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.InsulinSensitivityInsulin.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the insulin sesitivity bg.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteInsulinSesitivityBg(RecommendationAction recommendation)
        {
            string tagName = "INSULIN_SENSITIVITY_BG";
            // This is the BG half of the sensitivity pair.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.InsulinSensitivityBG.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the snack size.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteSnackSize(RecommendationAction recommendation)
        {
            string tagName = "SNACK_SIZE";
            // The SNACK_SIZE tag takes its value from the input's SnackLimit field.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.SnackLimit.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the meal rise.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteMealRise(RecommendationAction recommendation)
        {
            string tagName = "MEAL_RISE";
            // The meal rise comes from the calculator input.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.MealRise.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the acting time.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteActingTime(RecommendationAction recommendation)
        {
            string tagName = "ACTING_TIME";
            // The acting time comes from the calculator input.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.ActingTime.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the offset time.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteOffsetTime(RecommendationAction recommendation)
        {
            string tagName = "OFFSET_TIME";
            // This overload writes OFFSET_TIME. The two-argument overload further down writes the
            // same CalcInput.OffsetTime under the tag OFFSET, inside the absolute time stamp.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.OffsetTime.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the bg lower target.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteBgLowerTarget(RecommendationAction recommendation)
        {
            string tagName = "BG_LOWER_TARGET";
            // The lower target comes from CalcInput, and BG_UPPER_TARGET follows it as the last
            // child of BOLUS_PARAMETERS.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.BGLowerTarget.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the active insulin.
        /// </summary>
        /// <param name="currentRecord">The current record.</param>
        /// <param name="recommendation">The <see cref="BolusCalculatorAdviceOutput"/>.</param>
        private void WriteActiveInsulin(BolusCalculatorAdviceInput currentRecord, BolusCalculatorAdviceOutput recommendation)
        {
            // Active insulin is not a stored field. The injected calculator derives it from the
            // record's input and output each time this tag is written.
            double activeInsulin = _activeCalculator.ActiveFrom(currentRecord, recommendation);

            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("ACTIVE_INSULIN",
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            activeInsulin.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the bg upper target.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteBgUpperTarget(RecommendationAction recommendation)
        {
            // The upper target is the final value tag inside BOLUS_PARAMETERS.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("BG_UPPER_TARGET",
                new string[]
                    {
                        XmlGenerationTools.Attribute(
                            "Value",
                            recommendation.CalcInput.BGUpperTarget.ToString(CultureInfo.InvariantCulture))
                    })));
        }

        /// <summary>
        /// Writes the relative date time stamp.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        /// <param name="entry">The <see cref="LogBookEntry"/>.</param>
        private void WriteRelativeDateTimeStamp(
            BackupData data,
            RecommendationAction recommendation,
            LogBookEntry entry)
        {
            string tagName = "RELATIVE_DATE_TIME_STAMP_OF_RECORD";

            // The EntryTime is found by the recommendation's logbook UUID. Without a match, the
            // whole RELATIVE_DATE_TIME_STAMP_OF_RECORD element, including its BASE_TIME and DELTA
            // children, is left out.
            string uuid = recommendation.LogbookEntryUUID;
            EntryTime entryTime = data.GetEntryTime(uuid);
            if (entryTime != null)
            {
                // RelativeTime joins the EntryTime's stored parts into one time and expresses it
                // in the timezone of the entry's timestamp, formatted with the relative-stamp
                // pattern.
                _writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                        XmlGenerationTools.Attribute(
                            "RelativeTime",
                            new DateTimeWrapper(entryTime.GetCombinedTime(), entry.Timestamp.TimeZone).ZonedDateTime
                            .ToString(BackupDateTimeFormats.RelativeDateTimeStampOfRecordFormat, CultureInfo.InvariantCulture))
                    })));

                // BASE_TIME and DELTA each repeat the same UUID lookup and write only when it
                // succeeds. The lookup has just succeeded above, so both children appear here.
                WriteBaseTime(data, recommendation, entry);
                WriteDeltaTime(data, recommendation, entry);

                _writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(tagName)));
            }
        }

        /// <summary>
        /// Writes the absolute date time stamp.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        /// <param name="entry">The <see cref="LogBookEntry"/>.</param>
        private void WriteAbsoluteDateTimeStamp(
            BackupData data,
            RecommendationAction recommendation,
            LogBookEntry entry)
        {
            string tagName = "ABSOLUTE_DATE_TIME_STAMP_OF_RECORD";
            // Unlike the relative stamp, this element is always written. AbsoluteTime is the
            // entry's own zoned timestamp in the absolute-stamp pattern.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                        XmlGenerationTools.Attribute(
                            "AbsoluteTime",
                            entry.Timestamp.ZonedDateTime
                            .ToString(BackupDateTimeFormats.AbsoluteDateTimeStampOfRecordFormat, CultureInfo.InvariantCulture))
                    })));

            // Inside the absolute stamp, BASE_TIME appears only when an EntryTime exists, while
            // OFFSET is always written. A record with an EntryTime therefore carries BASE_TIME in
            // both stamps.
            this.WriteBaseTime(data, recommendation, entry);
            this.WriteOffsetTime(recommendation, entry);

            _writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag("ABSOLUTE_DATE_TIME_STAMP_OF_RECORD")));
        }

        /// <summary>
        /// Writes the delta time.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        /// <param name="entry">The <see cref="LogBookEntry"/>.</param>
        private void WriteDeltaTime(BackupData data, RecommendationAction recommendation, LogBookEntry entry)
        {
            string uuid = recommendation.LogbookEntryUUID;
            // DELTA holds the EntryTime's delta in invariant text. Nothing is written when no
            // EntryTime matches the UUID.
            EntryTime entryTime = data.GetEntryTime(uuid);
            if (entryTime != null)
            {
                string tagName = "DELTA";
                _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                    new string[]
                        {
                            XmlGenerationTools.IdAttribute(entry),
                            XmlGenerationTools.Attribute(
                                "Value",
                                entryTime.GetDelta().ToString(CultureInfo.InvariantCulture))
                        })));
            }
        }

        /// <summary>
        /// Writes the base time.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        /// <param name="entry">The <see cref="LogBookEntry"/>.</param>
        private void WriteBaseTime(BackupData data, RecommendationAction recommendation, LogBookEntry entry)
        {
            string uuid = recommendation.LogbookEntryUUID;
            // The base time is shown in entry.TimeZone, whereas RelativeTime above uses
            // entry.Timestamp.TimeZone. Nothing is written without a matching EntryTime.
            EntryTime entryTime = data.GetEntryTime(uuid);
            if (entryTime != null)
            {
                string tagName = "BASE_TIME";
                _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                   new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                            XmlGenerationTools.Attribute(
                                "Value", 
                                new DateTimeWrapper(entryTime.GetBaseTime(), entry.TimeZone).ZonedDateTime
                                .ToString(BackupDateTimeFormats.BaseTimeFormat, CultureInfo.InvariantCulture))
                    })));
            }
        }

        /// <summary>
        /// Writes the OFFSET time.
        /// </summary>
        /// <param name="recommendation">The recommendation.</param>
        /// <param name="entry">The entry.</param>
        private void WriteOffsetTime(RecommendationAction recommendation, LogBookEntry entry)
        {
            string tagName = "OFFSET";
            // The OFFSET value is read from the calculator input as a whole number and written
            // inside the absolute time stamp.
            long value = recommendation.CalcInput.OffsetTime;
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute("Value", value.ToString())
                    })));
        }

        /// <summary>
        /// Writes the test status of the result in Bg event.
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteBgTestStatus(RecommendationAction recommendation)
        {
            string tagName = "TEST_BG_STATUS";
            bool isMeterRangeHI = false;
            bool isMeterRangeLow = false;
            bool isHypo = false;

            // All three booleans start false, so a flags byte of zero writes "false" for each
            // attribute.
            byte flags = recommendation.CalcInput.TestFlags;

            // Each flag is tested with a mask comparison, and bits outside these three are
            // ignored. For example, a byte with the high and hypo bits set writes
            // isMeterRangeHI="true", isMeterRangeLow="false" and isHypo="true".
            if ((flags & (byte)TestFlags.BGMeterFlagHi) == (byte)TestFlags.BGMeterFlagHi)
            {
                isMeterRangeHI = true;
            }
            if ((flags & (byte)TestFlags.BGMeterFlagLo) == (byte)TestFlags.BGMeterFlagLo)
            {
                isMeterRangeLow = true;
            }
            if ((flags & (byte)TestFlags.TestInHypo) == (byte)TestFlags.TestInHypo)
            {
                isHypo = true;
            }

            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName, 
                new string[]
                    {
                        XmlGenerationTools.Attribute("isMeterRangeHI", isMeterRangeHI.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isMeterRangeLow", isMeterRangeLow.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isHypo", isHypo.ToString().ToLowerInvariant())
                    })));
        }

        /// <summary>
        /// Writes the result of every populated fields in the input/output (record).
        /// </summary>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteRecordContent(RecommendationAction recommendation)
        {
            string tagName = "RECORD_CONTENT";

            // Two bit masks drive seventeen attributes: seven flags come from the input's
            // RecordContents and ten from the output's. Each flag is true only when its
            // RecordContent bit is set in the mask it is tested against.
            ushort inputContents = recommendation.CalcInput.RecordContents;
            ushort outputContents = recommendation.CalcOutput.RecordContents;

            // Input fields
            bool isConcentrationPopulated = false;
            bool isCarbAmountPopulated = false;
            bool isHealthPercentagePopulated = false;
            bool isInsulinPopulated = false;
            bool isReccomandationAcceptedPopulated = false;
            bool isCorrectionBlusValidPopulated = false;
            bool isMealBolusValidPopulated = false;

            // Output fields
            bool isRecommendedCorrectionBolusPopulated = false;
            bool isRecommendedMealBolusPopulated = false;
            bool isRecommendedTotalBolusPopulated = false;
            bool isCarbSuggestionPopulated = false;
            bool isCurrentTargetPopulated = false;
            bool isCorrectionMealIncreasePopulated = false;
            bool isCorrectionDeltaBGPopulated = false;
            bool isCurrentlyAllowedBGPopulated = false;
            bool isCurrentDeltaBGPopulated = false;
            bool isMaxAllowedBGPopulated = false;

            // Input
            if ((inputContents & (ushort)RecordContent.RecordContentConcentration) == (ushort)RecordContent.RecordContentConcentration)
            {
                // The input flags are tested only against the CalcInput mask. A field counts as
                // populated when its bit is present, whatever the other bits hold.
                isConcentrationPopulated = true;
            }
            if ((inputContents & (ushort)RecordContent.RecordContentCarbAmount) == (ushort)RecordContent.RecordContentCarbAmount)
            {
                isCarbAmountPopulated = true;
            }
            if ((inputContents & (ushort)RecordContent.RecordContentHealthPercentage) == (ushort)RecordContent.RecordContentHealthPercentage)
            {
                isHealthPercentagePopulated = true;
            }
            if ((inputContents & (ushort)RecordContent.RecordContentInsulin) == (ushort)RecordContent.RecordContentInsulin)
            {
                isInsulinPopulated = true;
            }
            if ((inputContents & (ushort)RecordContent.RecordContentRecommendation) == (ushort)RecordContent.RecordContentRecommendation)
            {
                isReccomandationAcceptedPopulated = true;
            }
            if ((inputContents & (ushort)RecordContent.RecordContentCorrectionBolus) == (ushort)RecordContent.RecordContentCorrectionBolus)
            {
                isCorrectionBlusValidPopulated = true;
            }
            if ((inputContents & (ushort)RecordContent.RecordContentMealBolus) == (ushort)RecordContent.RecordContentMealBolus)
            {
                isMealBolusValidPopulated = true;
            }

            // Output
            if ((outputContents & (ushort)RecordContent.RecordContentRecommendedCorrectionBolus) == (ushort)RecordContent.RecordContentRecommendedCorrectionBolus)
            {
                // The output flags use the CalcOutput mask only, so a bit set in the input mask
                // never marks an output field as populated.
                isRecommendedCorrectionBolusPopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentRecommendedMealBolus) == (ushort)RecordContent.RecordContentRecommendedMealBolus)
            {
                isRecommendedMealBolusPopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentRecommendedTotalBolus) == (ushort)RecordContent.RecordContentRecommendedTotalBolus)
            {
                isRecommendedTotalBolusPopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentCarbSuggestion) == (ushort)RecordContent.RecordContentCarbSuggestion)
            {
                isCarbSuggestionPopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentCurrentTarget) == (ushort)RecordContent.RecordContentCurrentTarget)
            {
                isCurrentTargetPopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentCorrectionMealIncrease) == (ushort)RecordContent.RecordContentCorrectionMealIncrease)
            {
                isCorrectionMealIncreasePopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentCorrectionDeltaBG) == (ushort)RecordContent.RecordContentCorrectionDeltaBG)
            {
                isCorrectionDeltaBGPopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentCurrentlyAllowedBG) == (ushort)RecordContent.RecordContentCurrentlyAllowedBG)
            {
                isCurrentlyAllowedBGPopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentCurrentDeltaBG) == (ushort)RecordContent.RecordContentCurrentDeltaBG)
            {
                isCurrentDeltaBGPopulated = true;
            }
            if ((outputContents & (ushort)RecordContent.RecordContentMaxAllowedBG) == (ushort)RecordContent.RecordContentMaxAllowedBG)
            {
                isMaxAllowedBGPopulated = true;
            }

            // The attribute names go into the file exactly as spelled here, so renaming one
            // changes the written output. Each value is lower-case "true" or "false".
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute("isConcentrationPopulated", isConcentrationPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isCarbAmountPopulated", isCarbAmountPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isHealthPercentagePopulated", isHealthPercentagePopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isInsulinPopulated", isInsulinPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isReccomandationAcceptedPopulated", isReccomandationAcceptedPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isCorrectionBlusValidPopulated", isCorrectionBlusValidPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isMealBolusValidPopulated", isMealBolusValidPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isRecommendedCorrectionBolusPopulated", isRecommendedCorrectionBolusPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isRecommendedMealBolusPopulated", isRecommendedMealBolusPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isRecommendedTotalBolusPopulated", isRecommendedTotalBolusPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isCarbSuggestionPopulated", isCarbSuggestionPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isCurrentTargetPopulated", isCurrentTargetPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isCorrectionMealIncreasePopulated", isCorrectionMealIncreasePopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isCorrectionDeltaBGPopulated", isCorrectionDeltaBGPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isCurrentlyAllowedBGPopulated", isCurrentlyAllowedBGPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isCurrentDeltaBGPopulated", isCurrentDeltaBGPopulated.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("isMaxAllowedBGPopulated", isMaxAllowedBGPopulated.ToString().ToLowerInvariant())
                    })));
        }

        /// <summary>
        /// Writes the tag corresponding to the bolus calc I/Os.
        /// </summary>
        /// <param name="data">The <see cref="BackupData"/>.</param>
        /// <param name="entry">The Bg event corresponding to the recommendation.</param>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteBolusParameters(BackupData data, LogBookEntry entry, RecommendationAction recommendation)
        {
            // Both halves of the calculator record are needed. If either is null, the whole
            // BOLUS_PARAMETERS element is left out, while the surrounding BOLUSADVICE is still
            // opened and closed by the caller.
            if (recommendation.CalcInput != null && recommendation.CalcOutput != null)
            {
                string tagName = "BOLUS_PARAMETERS";
                _writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tagName)));
                // The children follow a fixed order: advise flag, both time stamps, record
                // content, test status, user values, recommended values, confirmed values,
                // calculator outputs, active insulin, then the input settings and targets.
                this.WriteBolusAdviseFlag(entry);
                this.WriteAbsoluteDateTimeStamp(data, recommendation, entry);
                this.WriteRelativeDateTimeStamp(data, recommendation, entry);
                this.WriteRecordContent(recommendation);
                this.WriteBgTestStatus(recommendation);
                this.WriteConcentration(recommendation);
                this.WriteUserEnteredCarb(recommendation);
                this.WriteHealthPercentage(recommendation);
                this.WriteUserSelectedCorrectionBolus(recommendation);
                this.WriteUserSelectedMealBolus(recommendation);
                this.WriteUserSelectedTotalBolus(recommendation);
                this.WriteRecommendedCorrectionBolus(recommendation);
                this.WriteRecommendedMealBolus(recommendation);
                this.WriteRecommendedTotalBolus(recommendation);
                this.WriteConfirmedCorrectionBolus(recommendation);
                this.WriteConfirmedMealBolus(recommendation);
                this.WriteConfirmedTotalBolus(recommendation);
                this.WriteCarbSuggestion(recommendation);
                this.WriteMaxAllowedBg(recommendation);
                this.WriteCurrentlyAllowedBg(recommendation);
                this.WriteCurrentTarget(recommendation);
                this.WriteCorrectionMealIncrease(recommendation);
                this.WriteCorrectionDeltaBg(recommendation);
                // Active insulin is computed here from both halves of the record and lands between
                // CORRECTION_DELTA_BG and CURRENT_DELTA_BG in the output.
                this.WriteActiveInsulin(recommendation.CalcInput, recommendation.CalcOutput);
                this.WriteCurrentDeltaBg(recommendation);
                this.WriteCarbRatioInsulin(recommendation);
                this.WriteCarbRatioCarb(recommendation);
                this.WriteInsulinSesitivityInsulin(recommendation);
                this.WriteInsulinSesitivityBg(recommendation);
                this.WriteSnackSize(recommendation);
                this.WriteMealRise(recommendation);
                this.WriteActingTime(recommendation);
                this.WriteOffsetTime(recommendation);
                this.WriteBgLowerTarget(recommendation);
                this.WriteBgUpperTarget(recommendation);
                this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(tagName)));
            }
        }

        /// <summary>
        /// Writes a tag named recommendation along with its childs corresponding
        /// to the actual/appeffect values.
        /// </summary>
        /// <param name="data">The <see cref="BackupData"/>.</param>
        /// <param name="entry">The Bg event corresponding to the recommendation.</param>
        /// <param name="recommendation">The <see cref="RecommendationAction"/>.</param>
        private void WriteRecommendationTags(BackupData data, LogBookEntry entry, RecommendationAction recommendation)
        {
            // A null recommendation writes nothing at all, so BOLUSADVICE is neither opened nor
            // closed.
            if (recommendation == null)
            {
                return;
            }

            // WriteBolusAdvice only opens BOLUSADVICE; its children follow and the element is
            // closed below. These three calls and the close must stay together and in this order.
            this.WriteBolusAdvice(entry, recommendation);
            this.WriteInnerRecommendationTag(entry, recommendation);
            this.WriteBolusParameters(data, entry, recommendation);

            _writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag("BOLUSADVICE")));
        }

        /// <summary>
        /// Writes the bolus advice.
        /// </summary>
        /// <param name="entry">The log book entry.</param>
        /// <param name="recommendation">The recommendation.</param>
        private void WriteBolusAdvice(LogBookEntry entry, RecommendationAction recommendation)
        {
            const string carbAdvice = "CarbCountingBolusAdvice";
            const string fixedAdvice = "FixedMealDoseBolusAdvice";

            // Carb counting is the default mode. Only an entry with a meal marked as fixed
            // switches to fixed-dose mode and gains a FixedMealType attribute.
            string bolusAdviceMode = carbAdvice;
            string mealType = null;
            if (entry.Meal != null && entry.Meal.IsFixedMeal)
            {
                // Bolus advice mode will rely on whether this is a Carb
                // or Fixed advice calculation.
                bolusAdviceMode = fixedAdvice;
                mealType = entry.Meal.FixedMealType.ToString();
            }

            // The attribute list is built with Concat and ConcatIf, so optional attributes are
            // dropped rather than written empty. AdviceType appears only when RecType has a value,
            // and FixedMealType only when a fixed meal has set mealType.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag("BOLUSADVICE",
                            new string[0]
                                .Concat(XmlGenerationTools.DateAttribute(recommendation.TimeStamp))
                                .Concat(XmlGenerationTools.TimeAttribute(recommendation.TimeStamp))
                                .Concat(this.TimeZoneAttribute(recommendation.TimeStamp.TimeZone))
                                .Concat(XmlGenerationTools.IdAttribute(entry))
                                .Concat(XmlGenerationTools.Attribute(Uid, "42"))
                                .Concat(XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid))
                                .ConcatIf(XmlGenerationTools.Attribute("AdviceType", recommendation.RecType.ToString()), () => recommendation.RecType.HasValue)
                                .Concat(XmlGenerationTools.Attribute("FastActingInsulin", recommendation.FastActingInsulin))
                                .Concat(XmlGenerationTools.Attribute("Canceled", recommendation.WasRecommendationCanceled().ToString().ToLowerInvariant()))
                                .Concat(XmlGenerationTools.Attribute("BolusAdviceMode", bolusAdviceMode))
                                .ConcatIf(XmlGenerationTools.Attribute("FixedMealType", mealType), () => mealType != null)
                                .ToArray())));
        }

        /// <summary>
        /// Gets the inject value and converts it to string
        /// </summary>
        /// <param name="value"> The value </param>
        /// <returns> String representation of the value or null if the number is null </returns>
        private string GetInjectValue(double? value)
        {
            // A missing value becomes the literal text "null" instead of an omitted attribute. For
            // example, no value gives AdviceCarbInject="null", while 1.5 gives "1.5".
            if (!value.HasValue)
            {
                return "null";
            }

            return value.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the inner recommendation tag, RECOMMENDATION
        /// </summary>
        /// <param name="entry">The log book entry.</param>
        /// <param name="recommendation">The recommendation.</param>
        private void WriteInnerRecommendationTag(LogBookEntry entry, RecommendationAction recommendation)
        {
            // Without a RecType, none of RECOMMENDATION, ACTUAL or EFFECT is written, even if an
            // effect label is present.
            if (!recommendation.RecType.HasValue)
            {
                return;
            }

            const string rec = "RECOMMENDATION";
            const string actual = "ACTUAL";
            const string effect = "EFFECT";

            switch (recommendation.RecType.Value)
            {
                case RecommendationAction.RecommendationType.EAT:
                    // The EAT branch writes the carbs advised and the carbs actually taken.
                    // RecCarbEat.Value is read without a check, so it must hold a value for this
                    // type, while a missing ActualCarbs is written as "0".
                    _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(rec,
                    new string[]
                        {
                            XmlGenerationTools.Attribute("AdviceCarbEat", recommendation.RecCarbEat.Value.ToString(CultureInfo.InvariantCulture))
                        })));

                    _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(actual,
                    new string[]
                        {
                            XmlGenerationTools.Attribute("ActualEat", recommendation.ActualCarbs.HasValue ? recommendation.ActualCarbs.Value.ToString(CultureInfo.InvariantCulture) : 0.ToString(CultureInfo.InvariantCulture))
                        })));
                    break;
                // INJECT and DO_NOTHING share one layout: the three advised inject parts and the
                // actual insulin, each passed through GetInjectValue. Any other RecType writes
                // neither RECOMMENDATION nor ACTUAL.
                case RecommendationAction.RecommendationType.INJECT:
                case RecommendationAction.RecommendationType.DO_NOTHING:
                    _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(rec,
                    new string[]
                        {
                            XmlGenerationTools.Attribute("AdviceCarbInject", GetInjectValue(recommendation.RecCarbInject)),
                            XmlGenerationTools.Attribute("AdviceBGInject", GetInjectValue(recommendation.RecBgInject)),
                            XmlGenerationTools.Attribute("AdviceTotalInject", GetInjectValue(recommendation.RecTotalInject))
                        })));

                    _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(actual,
                    new string[]
                        {
                            XmlGenerationTools.Attribute("ActualInject", GetInjectValue(recommendation.ActualInsulin))
                        })));
                    break;
            }

            // EFFECT does not depend on the switch and is written whenever the label is non-empty.
            // Effect.Value is then read without a check.
            if (recommendation.EffectLabel != null && recommendation.EffectLabel.Length > 0)
            {
                _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(effect,
                    new string[]
                        {
                            XmlGenerationTools.Attribute("EffectType", recommendation.EffectType.ToString()),
                            XmlGenerationTools.Attribute("EffectLabel", recommendation.EffectLabel),
                            XmlGenerationTools.Attribute("EffectAmount", recommendation.Effect.Value.ToString(CultureInfo.InvariantCulture))
                        })));
            }
        }

        /// <summary>
        /// Writes the entry tags, BOLUSMEDICATION, SPOTMEASUREDDATA, and FOODDATA
        /// </summary>
        /// <param name="entry">The log book entry</param>
        private void WriteEntryTags(LogBookEntry entry)
        {
            // The order within an entry is insulin dose first, then measurements, then food.
            this.WriteBolusMedicationTags(entry);
            this.WriteSpotMeasuredDataTags(entry);
            this.WriteFoodDataTags(entry);
        }

        /// <summary>
        /// Writes the prescription medication tag.
        /// </summary>
        /// <param name="med">The medication</param>
        /// <param name="entry">The log book entry</param>
        private void WriteMedication(Medication med, LogBookEntry entry)
        {
            const string tag = "BOLUSMEDICATION";

            // Prescription medications share the BOLUSMEDICATION tag with insulin doses.
            // Type="Prescription" and the medication text as DoseQualifier tell them apart.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tag,
                    new string[]
                        {
                            XmlGenerationTools.IdAttribute(entry),
                            XmlGenerationTools.Attribute(Uid, "42"),
                            XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid),
                            XmlGenerationTools.Attribute("Type", "Prescription"),
                            XmlGenerationTools.Attribute("DoseQualifier", med.Text)
                        })));
        }

        /// <summary>
        /// Writes the insulin BOLUSMEDICATION tag.
        /// </summary>
        /// <param name="entry">The log book entry</param>
        private void WriteBolusMedicationTags(LogBookEntry entry)
        {
            // An entry whose insulin equals InsulinDose.Empty writes no insulin tag. Otherwise
            // Dose.Value and SlotId.Value are read without checks and must be present.
            if (entry.Insulin != InsulinDose.Empty)
            {
                const string tag = "BOLUSMEDICATION";

                this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tag,
                        new string[]
                            {
                                XmlGenerationTools.IdAttribute(entry),
                                XmlGenerationTools.Attribute(Uid, "42"),
                                XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid),
                                XmlGenerationTools.Attribute("Type", "Insulin"),
                                XmlGenerationTools.Attribute("Dose", entry.Insulin.Dose.Value.ToString(CultureInfo.InvariantCulture)),
                                XmlGenerationTools.Attribute("InsulinId", entry.Insulin.Type.Id.ToString(CultureInfo.InvariantCulture)),
                                XmlGenerationTools.Attribute("InsulinSlot", UnitBackupConversions.ToBackup(entry.Insulin.SlotId.Value))
                            })));
            }
        }

        /// <summary>
        /// Writes the SPOTMEASUREDDATA tags.
        /// </summary>
        /// <param name="entry">The log book entry</param>
        private void WriteSpotMeasuredDataTags(LogBookEntry entry)
        {
            // The event tag is always written, even for an entry without a BG value. It is the
            // only SPOTMEASUREDDATA tag of the entry that carries date, time and timezone; the
            // others point back to it through Id and UUID.
            this.WriteEventTag(entry, "SPOTMEASUREDDATA", "EventType", UnitBackupConversions.ToBackup(entry.BgEventValue));

            if (entry.BgValue.HasBgValue)
            {
                // BG is always exported in mg/dL, whatever unit the user displays, and formatted
                // with the invariant culture.
                this.WriteBGMedicalTag(entry, "SPOTMEASUREDDATA", "bG", entry.BgValue.DomainValue.ValueInMgdl().ToString(CultureInfo.InvariantCulture));
            }

            if (entry.BloodPressure.HasValue)
            {
                // Blood pressure is exported in kPa as the systolic and diastolic values joined by
                // "|", systolic first, each in invariant text.
                decimal systolic = entry.BloodPressure.Systolic.ValueInKpa();
                decimal diastolic = entry.BloodPressure.Diastolic.ValueInKpa();
                this.WriteBasicMedicalTag(entry, "SPOTMEASUREDDATA", "BloodPressure", systolic.ToString(CultureInfo.InvariantCulture) + "|" + diastolic.ToString(CultureInfo.InvariantCulture));
            }

            if (entry.Weight != null)
            {
                // Weight is written in kilograms, and only when a weight object is present.
                this.WriteBasicMedicalTag(entry, "SPOTMEASUREDDATA", "Weight", entry.Weight.ValueInKg().ToString(CultureInfo.InvariantCulture));
            }

            if (entry.EnergyLevelType != EnergyLevelType.None)
            {
                // The energy level is written as QEL using its converted backup text.
                // EnergyLevelType.None is skipped.
                this.WriteBasicMedicalTag(entry, "SPOTMEASUREDDATA", "QEL", UnitBackupConversions.ToBackup(entry.EnergyLevelType));
            }

            if (!entry.Exercise.Type.IsNone)
            {
                // Duration is optional. Without a value it stays an empty string in the attribute
                // array; the exercise title and intensity are always written as text.
                string duration = string.Empty;
                if (entry.Exercise.Duration.HasValue)
                {
                    duration = XmlGenerationTools.Attribute("Duration", entry.Exercise.Duration.Value.ToString(CultureInfo.InvariantCulture));
                }

                _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("SPOTMEASUREDDATA",
                new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid),
                        XmlGenerationTools.Attribute("Type", "Exercise"),
                        XmlGenerationTools.Attribute("ValueQualifier", entry.Exercise.Type.Title),
                        duration,
                        XmlGenerationTools.Attribute("Intensity", this.IntensityToString(entry))
                    })));
            }
        }

        /// <summary>
        /// Writes the FOODDATA tags
        /// </summary>
        /// <param name="entry">The log book entry</param>
        private void WriteFoodDataTags(LogBookEntry entry)
        {
            const string foodTagName = "FOODDATA";

            // Carbs, calories and meal size each get their own FOODDATA tag, so one meal can
            // produce up to three. Carbs are written in grams.
            if (entry.Meal.IsCarb)
            {
                WriteBasicMedicalTag(entry, foodTagName, "Carbs", entry.Meal.CarbAmount.ValueInGram().ToString(CultureInfo.InvariantCulture));
            }

            if (entry.Meal.IsCalorie)
            {
                // Calories are written as the amount's plain numeric value in invariant text.
                WriteBasicMedicalTag(entry, foodTagName, "Calories", entry.Meal.CalorieAmount.Value().ToString(CultureInfo.InvariantCulture));
            }

            // A size of MealSize.None is skipped even when the meal is flagged as sized.
            if (entry.Meal.IsSize && entry.Meal.Size != MealSize.None)
            {
                WriteBasicMedicalTag(entry, foodTagName, "MealSize", UnitBackupConversions.ToBackup(entry.Meal.Size));
            }
        }

        /// <summary>
        /// Writes the health state tag
        /// </summary>
        /// <param name="event">The health state</param>
        /// <param name="entry">The log book entry.</param>
        private void WriteHealthState(HealthEvent @event, LogBookEntry entry)
        {
            // Health events reuse SPOTMEASUREDDATA with Type="QHS" and the event title as Value,
            // one tag per event.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("SPOTMEASUREDDATA",
                new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid),
                        XmlGenerationTools.Attribute("Type", "QHS"),
                        XmlGenerationTools.Attribute("Value", @event.Title)
                    })));
        }

        /// <summary>
        /// Writes the note data.
        /// </summary>
        /// <param name="note">The note.</param>
        /// <param name="entry">The log book entry.</param>
        private void WriteNote(Note note, LogBookEntry entry)
        {
            // Notes reuse SPOTMEASUREDDATA with Type="Note" and the note text as Value, one tag
            // per note.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("SPOTMEASUREDDATA",
                new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid),
                        XmlGenerationTools.Attribute("Type", "Note"),
                        XmlGenerationTools.Attribute("Value", note.Text)
                    })));
        }

        /// <summary>
        /// Writes an entry with type, using tagName as tagName
        /// </summary>
        /// <param name="entry">The log book entry</param>
        /// <param name="tagName">tag name used for the xml</param>
        /// <param name="type">type used for the xml</param>
        /// <param name="value">value used for the xml</param>
        private void WriteEventTag(LogBookEntry entry, string tagName, string type, string value)
        {
            // The timestamp is first converted to the entry's own timezone, so Date and Time, with
            // seconds, show wall-clock time in that zone. The TimeZone attribute names that zone,
            // or is empty when the entry has none.
            DateTimeWrapper zonedDate = entry.Timestamp.ToTimeZone(entry.TimeZone);
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.DateAttribute(zonedDate),
                        XmlGenerationTools.TimeAttributeIncludeSeconds(zonedDate),
                        this.TimeZoneAttribute(entry.TimeZone),
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.Attribute("FromMeter", entry.FromMeter.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid),
                        XmlGenerationTools.Attribute("Type", type),
                        XmlGenerationTools.Attribute("Value", value),
                        XmlGenerationTools.IdAttribute(entry)
                    })));
        }

        /// <summary>
        /// Writes a medical tag from a SPOTMEASUREDDATA tag
        /// </summary>
        /// <param name="entry">The log book entry</param>
        /// <param name="tagName">Tag Name</param>
        /// <param name="type">Type</param>
        /// <param name="value">Value</param>
        private void WriteBGMedicalTag(LogBookEntry entry, string tagName, string type, string value)
        {
            // Writes the same five attributes in the same order as WriteBasicMedicalTag: Id,
            // ProductUID, UUID, Type and a Value already formatted by the caller.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid),
                        XmlGenerationTools.Attribute("Type", type),
                        XmlGenerationTools.Attribute("Value", value)
                    })));
        }

        /// <summary>
        /// Writes a medical tag from SPOTMEASUREDDATA tag
        /// </summary>
        /// <param name="entry">The log book entry</param>
        /// <param name="tagName">Tag Name</param>
        /// <param name="type">Type</param>
        /// <param name="value">Value</param>
        private void WriteBasicMedicalTag(LogBookEntry entry, string tagName, string type, string value)
        {
            // Shared by the non-BG measurements and the FOODDATA tags. The caller formats the
            // value, so unit conversion happens before this call.
            _writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.IdAttribute(entry),
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.Attribute("LogBook_UUID", entry.Uuid),
                        XmlGenerationTools.Attribute("Type", type),
                        XmlGenerationTools.Attribute("Value", value)
                    })));
        }

        /// <summary>
        /// Gets the time zone attribute.
        /// </summary>
        /// <param name="timeZone">the time zone</param>
        /// <returns>a xml attribute for time zone</returns>
        private string TimeZoneAttribute(TimeZoneId timeZone)
        {
            // A null timezone yields an empty string, which callers still place in their attribute
            // arrays.
            if (timeZone == null)
            {
                return string.Empty;
            }

            return XmlGenerationTools.Attribute("TimeZone", timeZone.Id);
        }

        /// <summary>
        /// Gets the intensity text for an exercise entry
        /// </summary>
        /// <param name="entry">The log book entry</param>
        /// <returns>The intensity as a string</returns>
        private string IntensityToString(LogBookEntry entry)
        {
            // The intensity is written with its own ToString() text, with no lower-casing.
            return entry.Exercise.Intensity.ToString();
        }

        /// <summary>
        /// Writes the settings data
        /// </summary>
        /// <param name="data">The data</param>
        private void WriteSettingsDataTag(BackupData data)
        {
            const string tag = "SETTINGSDATA";

            // DataDictionaryVersion is the fixed letter A. Inside SETTINGSDATA, the BG settings
            // come first, then the other settings, then the user lists.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tag, 
                new string[]
                    {
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.Attribute("DataDictionaryVersion", "A")
                    })));

            this.WriteBgSettings(data);
            this.WriteOtherSettings(data);
            this.WriteUserLists(data);

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(tag)));
        }

        /// <summary>
        /// Writes the USERLISTS
        /// </summary>
        /// <param name="data">The data</param>
        private void WriteUserLists(BackupData data)
        {
            const string listsTag = "USERLISTS";
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(listsTag)));

            // Four lists are read from data.Lists by these exact names. Exercises come instead
            // from data.Exercises, using each exercise's title as the item text.
            this.WriteUserList("Insulins", data.Lists["Insulins"].Select(i => new ListElement { Item = i }).ToList());
            this.WriteUserList("HealthStates", data.Lists["HealthStates"].Select(i => new ListElement { Item = i }).ToList());
            this.WriteUserList("Exercises", data.Exercises.Select(e => new ListElement { Item = e.Title }).ToList());
            this.WriteUserList("EnergyLevels", data.Lists["EnergyLevels"].Select(s => new ListElement { Item = s }).ToList());
            this.WriteUserList("Medications", data.Lists["Medications"].Select(i => new ListElement { Item = i }).ToList());

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(listsTag)));
        }

        /// <summary>
        /// Writes a USERLIST
        /// </summary>
        /// <param name="name">The list name</param>
        /// <param name="userList">The ListElement to add on the list</param>
        private void WriteUserList(string name, IList<ListElement> userList)
        {
            const string tag = "USERLIST";

            // A null list is treated as empty. MinListSize and MaxListSize both get the actual
            // count; for example, three items write 3 for both and positions 1 to 3.
            int size = userList == null ? 0 : userList.Count;

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tag,
                    new string[]
                {
                    XmlGenerationTools.Attribute("MinListSize", size.ToString(CultureInfo.InvariantCulture)),
                    XmlGenerationTools.Attribute("MaxListSize", size.ToString(CultureInfo.InvariantCulture)),
                    XmlGenerationTools.Attribute("Name", name)
                })));

            // Elements are written in list order, and the loop index becomes the position.
            for (int i = 0; i < size; i++)
            {
                this.WriteListElement(i, userList[i]);
            }

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(tag)));
        }

        /// <summary>
        /// Writes a LISTELEMENT
        /// </summary>
        /// <param name="i">the index</param>
        /// <param name="listElement">the list element item</param>
        private void WriteListElement(int i, ListElement listElement)
        {
            // When ItemQualifier is null, the attribute is replaced by an empty string.
            string itemQualifier = listElement.ItemQualifier == null ? 
                string.Empty : 
                XmlGenerationTools.Attribute("ItemQualifier", listElement.ItemQualifier);

            // Position is one-based, so index 0 is written as "1".
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("LISTELEMENT", 
                new string[]
                    {
                        XmlGenerationTools.Attribute("Position", (i + 1).ToString()),
                        XmlGenerationTools.Attribute("Item", listElement.Item),
                        itemQualifier
                    })));
        }

        /// <summary>
        /// Writes the OTHERSETTINGS to backup
        /// </summary>
        /// <param name="data">The data</param>
        private void WriteOtherSettings(BackupData data)
        {
            const string tag = "OTHERSETTINGS";

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tag)));

            // Display units are written as stored. The validation and fixed-meal flags use their
            // own ToString() text, without the lower-casing used for boolean attributes elsewhere.
            this.WriteSetting("BPDisplayUnit", data.BpDisplayUnit);
            this.WriteSetting("CarbDisplayUnit", data.CarbDisplayUnit);
            this.WriteSetting("CalorieDisplayUnit", data.CalorieDisplayUnit);
            this.WriteSetting("WeightDisplayUnit", data.WeightDisplayUnit);
            this.WriteSetting("HCPCodeValidated", data.HCPCodeValidation.ToString());
            this.WriteSetting("FmdbaHcpCodeValidation", data.FmdbaHcpCodeValidation.ToString());
            this.WriteSetting("UseFixedMealAdvisor", data.UseFixedMealAdvisor.ToString());

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(tag)));
        }

        /// <summary>
        /// Writes the BGSETTINGS
        /// </summary>
        /// <param name="data">The data</param>
        private void WriteBgSettings(BackupData data)
        {
            const string tag = "BGSETTINGS";

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tag)));

            // Only Mgdl maps to "mg/dL"; any other unit value is written as "mmol/L".
            string displayUnit = data.BGDisplayUnit == DomainModel.Units.BloodGlucoseUnit.Mgdl ? "mg/dL" : "mmol/L";
            this.WriteSetting("BGDisplayUnit", displayUnit);
            // The range and hyperglycemia values are passed as the strings held in the data, with
            // no unit conversion here.
            this.WriteSetting("PreprandialLow", data.PreprandialLow);
            this.WriteSetting("PreprandialHigh", data.PreprandialHigh);
            this.WriteSetting("PostprandialLow", data.PostprandialLow);
            this.WriteSetting("PostprandialHigh", data.PostprandialHigh);
            this.WriteSetting("HyperglycemiaLevel", data.HyperglycemiaLevel);

            this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(tag)));
        }

        /// <summary>
        /// Writes a setting
        /// </summary>
        /// <param name="settingName">The setting name</param>
        /// <param name="settingValue">The setting value</param>
        private void WriteSetting(string settingName, string settingValue)
        {
            // Each setting is one SETTING tag with name and value attributes, so the order of
            // WriteSetting calls is the order in the file.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("SETTING",
                new string[] 
                    {
                        XmlGenerationTools.Attribute("SettingName", settingName),
                        XmlGenerationTools.Attribute("SettingValue", settingValue)
                    })));
        }

        /// <summary>
        /// Writes the data origin.
        /// </summary>
        /// <param name="data">The backup data.</param>
        private void WriteDataOriginTag(BackupData data)
        {
            const string tag = "DATAORIGIN";
            // DATAORIGIN wraps a single PRODUCTID tag.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.OpenTag(tag)));
            this.WriteProductIdTag(data);
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.CloseTag(tag)));
        }

        /// <summary>
        /// Writes the PRODUCTID
        /// </summary>
        /// <param name="data">The data</param>
        private void WriteProductIdTag(BackupData data)
        {
            // The product name is the class constant. The version comes from the data and matches
            // the ProductVersion written in FILEORIGIN.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("PRODUCTID",
                new string[]
                    {
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.Attribute("ProductName", ProductName),
                        XmlGenerationTools.Attribute("Version", data.ProductVersion)
                    })));
        }

        /// <summary>
        /// Writes the file origin.
        /// </summary>
        /// <param name="data">The backup data.</param>
        private void WriteFileOriginTag(BackupData data)
        {
            // FILEORIGIN is the first child of IMPORT. Its FileVersion comes from the injected
            // file version object, while the product version comes from the data.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag("FILEORIGIN",
                new string[]
                    {
                        XmlGenerationTools.Attribute("FileVersion", _fileVersion.FileVersionString),
                        XmlGenerationTools.Attribute("ProductName", ProductName),
                        XmlGenerationTools.Attribute("ProductVersion", data.ProductVersion)
                    })));
        }

        /// <summary>
        /// Writes the meter reading.
        /// </summary>
        /// <param name="reading">The meter reading.</param>
        private void WriteMeterReading(MeterReading reading)
        {
            const string tagName = "METERREADING";

            // Date, time with seconds and timezone all come from ReadingDate. The three meter
            // flags are lower-case booleans, SequenceNumber and MeasurementContextFlag use their
            // own ToString() text, and LogBook_UUID links the reading to its entry.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.DateAttribute(reading.ReadingDate),
                        XmlGenerationTools.TimeAttributeIncludeSeconds(reading.ReadingDate),
                        this.TimeZoneAttribute(reading.ReadingDate.TimeZone),
                        XmlGenerationTools.Attribute("MacAddress", reading.MacAddress.Value),
                        XmlGenerationTools.Attribute("SequenceNumber", reading.SequenceNumber.ToString()),
                        XmlGenerationTools.Attribute("LowFlag", reading.MeterFlagLO.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("HighFlag", reading.MeterFlagHI.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("ControlFlag", reading.MeterControl.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("MeasurementContextFlag", reading.MeasurementContextFlag.ToString()),
                        XmlGenerationTools.Attribute("LogBook_UUID", reading.LogBookEntryUuid)
                    })));
        }

        /// <summary>
        /// Writes the <see cref="RegisteredMeter"/> tag.
        /// </summary>
        /// <param name="meter">The meter to write.</param>
        private void WriteRegisteredMeter(RegisteredMeter meter)
        {
            string tagName = "REGISTEREDMETER";

            // Registration time and the device identification strings are copied as given.
            // RegisteredWithWeb is lower-cased, and MeterType uses its own ToString() text.
            this._writer.Write(this.UpdateDigest(XmlGenerationTools.ClosedTag(tagName,
                new string[]
                    {
                        XmlGenerationTools.Attribute(Uid, "42"),
                        XmlGenerationTools.DateAttribute(meter.RegisterDate),
                        XmlGenerationTools.TimeAttributeIncludeSeconds(meter.RegisterDate),
                        this.TimeZoneAttribute(meter.RegisterDate.TimeZone),
                        XmlGenerationTools.Attribute("MacAddress", meter.MacAddress),
                        XmlGenerationTools.Attribute("Manufacturer", meter.Manufacturer),
                        XmlGenerationTools.Attribute("ModelNumber", meter.ModelNumber),
                        XmlGenerationTools.Attribute("SerialNumber", meter.SerialNumber),
                        XmlGenerationTools.Attribute("HardwareRevision", meter.HardwareRevision),
                        XmlGenerationTools.Attribute("FirmwareRevision", meter.FirmwareRevision),
                        XmlGenerationTools.Attribute("SoftwareRevision", meter.SoftwareRevision),
                        XmlGenerationTools.Attribute("RegisteredWithWeb", meter.RegisteredWithWeb.ToString().ToLowerInvariant()),
                        XmlGenerationTools.Attribute("MeterType", meter.MeterType.ToString())
                    })));
        }
    }
}
