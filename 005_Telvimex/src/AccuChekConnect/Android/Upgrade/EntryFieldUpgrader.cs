/*
 * Reads every row of the legacy entry fields table, decrypts each row's type and text, and turns
 * the row into a Note, Medication or HealthEvent stamped with its decoded creation time.
 * GetEntryFields yields each converted row as a tuple of kind tag, entry id and domain object.
 * Upgrade collects all of these tuples and groups them by kind and entry id into ItemStore
 * batches. Each ItemStore later writes its batch through the matching save method of an
 * IEntryFieldRepository. A row with a missing value or an unrecognised type stops the whole
 * upgrade with an InfoForAnalyticException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using EntryFieldType = Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType;
using Java.Util;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Upgrade;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class EntryFieldUpgrader
    {
        public const string Table = "entryfields";

        private const string EntryId = "entryid";
        private const string Value = "value";
        private const string Timestamp = "timestamp";
        private const string Type = "type";
        /// <summary>
        /// Internal kind tags: GetEntryFields puts one on each tuple, Upgrade filters by it, and
        /// ItemStore uses it to pick the repository call.
        /// </summary>
        private const string HealthStateTag = "HealthStateTag";
        private const string MedicationTag = "MedicationTag";
        private const string NoteTag = "NoteTag";

        public static IEnumerable<ItemStore> Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            var query = database.Query(Table, null, null, null, null, null, null);
            // ToArray reads the whole cursor at once, so a bad row throws here before any grouping
            // happens, and the three filters below share that single pass over the rows.
            var entries = GetEntryFields(deserializer, query).ToArray();

            // Rows are grouped by entry id, with one ItemStore per id. For example, two notes and
            // one medication for entry 5 give a note store holding two notes and a medication
            // store holding one, both with LogBookId 5. GroupBy keeps the order in which ids first
            // appear.
            var notes = entries.Where(r => r.Item1 == NoteTag).Select(r => Tuple.Create(r.Item2, r.Item3 as Note))
                .GroupBy(r => r.Item1).Select(group => new ItemStore(group.Select(h => h.Item2).ToArray(), group.Key)).ToArray();

            var medications = entries.Where(r => r.Item1 == MedicationTag).Select(r => Tuple.Create(r.Item2, r.Item3 as Medication))
                .GroupBy(r => r.Item1).Select(group => new ItemStore(group.Select(h => h.Item2).ToArray(), group.Key)).ToArray();

            var healthEvents = entries.Where(r => r.Item1 == HealthStateTag).Select(r => Tuple.Create(r.Item2, r.Item3 as HealthEvent))
                .GroupBy(r => r.Item1).Select(group => new ItemStore(group.Select(h => h.Item2).ToArray(), group.Key)).ToArray();

            // The result lists all note stores first, then the medication stores, then the health
            // event stores.
            return notes.Concat(medications).Concat(healthEvents);
        }

        private static IEnumerable<Tuple<string, int, object>> GetEntryFields(Deserializer deserializer, ICursor cursor)
        {
            // An empty table yields nothing, so no row is read from an unpositioned cursor.
            if (!cursor.MoveToFirst())
            {
                yield break;
            }

            do
            {
                var entryId = cursor.GetInt(EntryId);
                var longTimestmap = cursor.GetLong(Timestamp);
                var jType = cursor.GetString(Type);
                var jText = cursor.GetString(Value);

                // The timestamp, type and text are read from the raw columns only through the
                // deserializer, and the type and text are decrypted on the way.
                var timesamp = deserializer.DeserializeCalendar(longTimestmap.ToJavaLong());
                var type = deserializer.DeserializeEncryptedEntryFieldType(jType);
                var tex = deserializer.DeserializeEncryptedString(jText);

                DateTimeWrapper dateTime = JavaUtil.Convert(timesamp);

                // A null from any column read or decoding step stops the upgrade; the row is not
                // skipped.
                if (tex == null || type == null || entryId == null || dateTime == null)
                {
                    throw new InfoForAnalyticException("entryFieldsUpgradeFailure", "Missing required field for Entry Field");
                }

                if (type == EntryFieldType.Note)
                {
                    var value = new Note
                    {
                        Text = tex,
                        Created = dateTime,
                    };

                    // The entry id travels with the object so that Upgrade can group by it.
                    yield return Tuple.Create(NoteTag, entryId.Value, (object)value);
                }
                else if (type == EntryFieldType.Medication)
                {
                    var value = new Medication
                    {
                        Text = tex,
                        Created = dateTime,
                    };

                    yield return Tuple.Create(MedicationTag, entryId.Value, (object)value);
                }
                else if (type == EntryFieldType.Healthstate)
                {
                    var value = new HealthEvent
                    {
                        Title = tex,
                        Created = dateTime,
                    };

                    yield return Tuple.Create(HealthStateTag, entryId.Value, (object)value);
                }
                else
                {
                    // Any type other than the three handled ones is treated as corrupt data and
                    // stops the upgrade.
                    throw new InfoForAnalyticException("entryFieldsUpgradeFailure", "Unknown Entry Field type");
                }
            } while (cursor.MoveToNext());
        }

        /// <summary>
        /// Batch of one kind of item for one entry id. The constructor overload that is called sets
        /// exactly one of the three collections, together with the tag that names it.
        /// </summary>
        public class ItemStore
        {
            private string _tag;
            private readonly IEnumerable<Note> _notes;
            private readonly IEnumerable<Medication> _medications;
            private readonly IEnumerable<HealthEvent> _healthEvents;

            public int LogBookId { get; private set; }

            public ItemStore(IEnumerable<Note> notes, int logbookId)
            {
                _notes = notes;
                _tag = NoteTag;
                LogBookId = logbookId;
            }

            public ItemStore(IEnumerable<Medication> medications, int logbookId)
            {
                _medications = medications;
                _tag = MedicationTag;
                LogBookId = logbookId;
            }

            public ItemStore(IEnumerable<HealthEvent> healthEvents, int logbookId)
            {
                _healthEvents = healthEvents;
                _tag = HealthStateTag;
                LogBookId = logbookId;
            }

            /// <summary>
            /// Sends the batch, with its LogBookId, to the repository method that matches the tag
            /// set at construction.
            /// </summary>
            public void Store(IEntryFieldRepository repository)
            {
                if (_tag == NoteTag)
                {
                    repository.SaveNotes(_notes, LogBookId);
                }
                else if (_tag == MedicationTag)
                {
                    repository.SaveMedications(_medications, LogBookId);
                }
                else if (_tag == HealthStateTag)
                {
                    repository.SaveHealthEvents(_healthEvents, LogBookId);
                    return;
                }
            }
        }
    }
}
