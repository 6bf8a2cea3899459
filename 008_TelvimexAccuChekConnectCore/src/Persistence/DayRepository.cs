/*
 * Maps DomainModel.Day objects to DayDbItem rows and back through DayModelConverter, using
 * BaseRepository for the storage calls. Both save methods write the database id back into the Day
 * via SetId. Deleting a day first unlinks its log book entries through ILogBookEntryRepository.
 * The two query methods read every day of one structured test, either as ordered days or as event
 * pairs.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
	public class DayRepository : BaseRepository<DayDbItem>, IDayRepository
	{
        private readonly DayModelConverter _dayModelConverter;
	    private readonly ILogBookEntryRepository _logBookEntryRepository;

        public DayRepository(IDatabaseConnectionFactory connectionFactory, DayModelConverter dayModelConverter, ILogBookEntryRepository logBookEntryRepository) 
            : base(connectionFactory)
        {
            _dayModelConverter = dayModelConverter;
	        _logBookEntryRepository = logBookEntryRepository;
        }

	    public DomainModel.Day GetDay(int dayId)
	    {
	        return _dayModelConverter.ConvertToDayDomainModel(GetById(dayId));
	    }

	    public int SaveViaInsert(DomainModel.Day day)
	    {
            var dayDbItem = _dayModelConverter.ConvertToPersistenceModel(day);
            // Resetting Id to 0 asks Insert for a new row even if the Day already had an id; the
            // id is then read back from dayDbItem, so this relies on Insert filling it in.
            dayDbItem.Id = 0;
	        Insert(dayDbItem);
	        day.SetId(dayDbItem.Id);
	        return dayDbItem.Id;
	    }

	    public int SaveDay(DomainModel.Day day)
	    {
            var dayDbItem = _dayModelConverter.ConvertToPersistenceModel(day);
            // Upsert returns the row id, which is then copied onto the Day.
            var id = Upsert(dayDbItem);
	        day.SetId(id);
	        return id;
	    }

	    public void DeleteDay(DomainModel.Day day)
	    {
	        // Entries are unlinked first, then the row is deleted by the Day's current id.
	        _logBookEntryRepository.UnlinkAllEntriesFromDay(day);
	        Delete(day.GetId());
	    }

	    public IEnumerable<DomainModel.Day> GetDaysFor3DP(int testId)
	    {
            return WithConnection(connection => connection.Table<DayDbItem>()
                .Where(dbItem => dbItem.StructuredTestId == testId)
                .OrderBy(day => day.Number)
                .Select(_dayModelConverter.ConvertToDayDomainModel).ToList());
        }

        public IEnumerable<DomainModel.EventPair> GetPairsForTiP(int testId)
        {
            return WithConnection(connection => connection.Table<DayDbItem>()
                .Where(dbItem => dbItem.StructuredTestId == testId)
                .Select(_dayModelConverter.ConvertToPairDomainModel).ToList());
        }
	}
}
