/*
 * Stores notes, medications and health events for logbook entries as rows of one SQLite table,
 * told apart by a type string, and converts them to and from domain objects with the injected
 * converter. Each public method passes its type string and a conversion function to one of three
 * private helpers or to an inline query. Saving replaces all rows of that type for the entry.
 * Reads filter by entry id and type, or by type alone for the unique-value lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
	public class EntryFieldRepository : BaseRepository<EntryFieldDbItem>, IEntryFieldRepository
	{
		private readonly EntryFieldModelConverter _modelConverter;

		public EntryFieldRepository(IDatabaseConnectionFactory connectionFactory, EntryFieldModelConverter modelConverter)
			: base(connectionFactory)
		{
			_modelConverter = modelConverter;
		}

		public void SaveNotes(IEnumerable<Note> notes, int logbookEntryId)
		{
			// The type string here must match the literal in the matching Get method's filter, or
			// saved rows are never read back.
			SaveEntries(notes, "Note", logbookEntryId, _modelConverter.ConvertNoteToPersistenceModel);
		}

		public void DeleteNotes(int logbookEntryId)
		{
			DeleteEntries("Note", logbookEntryId);
		}

		public void SaveMedications(IEnumerable<Medication> medications, int logbookEntryId)
		{
			SaveEntries(medications, "Medication", logbookEntryId, _modelConverter.ConvertMedicationToPersistenceModel);
		}

		public void DeleteMedications(int logbookEntryId)
		{
			DeleteEntries("Medication", logbookEntryId);
		}

		public void SaveHealthEvents(IEnumerable<HealthEvent> healthEvents, int logbookEntryId)
		{
			SaveEntries(healthEvents, "HealthEvent", logbookEntryId, _modelConverter.ConvertHealthEventToPersistenceModel);
		}

		public void DeleteHealthEvents(int logbookEntryId)
		{
			DeleteEntries("HealthEvent", logbookEntryId);
		}


		public IEnumerable<Note> GetNotesByLogBookEntryId(int logbookEntryId)
		{
			// ToArray runs the query inside the WithConnection callback rather than when the
			// caller enumerates the result.
			return WithConnection(connection => connection
				.Table<EntryFieldDbItem>()
				.Where(entry => entry.LogBookEntryId == logbookEntryId
				                && entry.Type == "Note")
				.Select(_modelConverter.ConvertNoteToDomainModel)
				.ToArray());
		}

		public IEnumerable<Medication> GetMedicationsByLogBookEntryId(int logbookEntryId)
		{
			return WithConnection(connection => connection
				.Table<EntryFieldDbItem>()
				.Where(entry => entry.LogBookEntryId == logbookEntryId
				                && entry.Type == "Medication")
				.Select(_modelConverter.ConvertMedicationToDomainModel)
				.ToArray());
		}

		public IEnumerable<HealthEvent> GetHealthEventsByLogBookEntryId(int logbookEntryId)
		{

			return WithConnection(connection => connection
				.Table<EntryFieldDbItem>()
				.Where(entry => entry.LogBookEntryId == logbookEntryId
				                && entry.Type == "HealthEvent")
				.Select(_modelConverter.ConvertHealthEventToDomainModel)
				.ToArray());
		}

		public IEnumerable<Note> GetUniqueNotes(int limit)
		{
			return GetUniqueEntries(limit, "Note", _modelConverter.ConvertNoteToDomainModel);
		}

		public IEnumerable<Medication> GetUniqueMedications(int limit)
		{
			return GetUniqueEntries(limit, "Medication", _modelConverter.ConvertMedicationToDomainModel);
		}

		public IEnumerable<HealthEvent> GetUniqueHealthEvents(int limit)
		{
			return GetUniqueEntries(limit, "HealthEvent", _modelConverter.ConvertHealthEventToDomainModel);
		}

		/// <summary>
		/// Replaces rather than appends: an empty sequence leaves the entry with no rows of this
		/// type. The delete and the inserts share one WithinTransaction callback.
		/// </summary>
		private void SaveEntries<T>(IEnumerable<T> entries, string type, int logbookEntryId, Func<T, int, EntryFieldDbItem> selector)
		{
			WithinTransaction(connection =>
			{
			    // Without this delete, saving the same list twice would store every value twice.
			    connection
			        .Table<EntryFieldDbItem>()
			        .Delete(p => p.LogBookEntryId == logbookEntryId
			                     && p.Type == type);

			    foreach (var entry in entries)
			    {
			        // The selector receives the logbook entry id so each new row is linked to that
			        // entry.
			        connection.Insert(selector.Invoke(entry, logbookEntryId));
			    }
			});
		}

		/// <summary>
		/// Only rows matching both the entry id and the type are removed; other types stay.
		/// </summary>
		private void DeleteEntries(string type, int logbookEntryId)
		{
			WithConnection(connection => connection
				.Table<EntryFieldDbItem>()
				.Delete(entry => entry.LogBookEntryId == logbookEntryId
					&& entry.Type == type));
		}

		/// <summary>
		/// Spans all logbook entries and returns up to limit distinct values, newest first. Rows
		/// are sorted by descending Timestamp before grouping. GroupBy keeps groups in the order
		/// their keys first appear, so First is each value's newest row. Example: A at 3, B at 2, A
		/// at 1 with limit 1 gives A at 3.
		/// </summary>
		private IEnumerable<T> GetUniqueEntries<T>(int limit, string type, Func<EntryFieldDbItem, T> selector)
		{
			return WithConnection(connection =>
				connection
					.Table<EntryFieldDbItem>()
					.OrderByDescending(entry => entry.Timestamp)
					.Where(entry => entry.Type == type)
					.GroupBy(entry => entry.Value, entry => entry)
					.Select(grouping => grouping.First())
					.Take(limit)
					.Select(selector)
					.ToList());
		}
	}
}
