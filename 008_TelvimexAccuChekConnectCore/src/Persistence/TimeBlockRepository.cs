/*
 * Stores time blocks, converting between TimeBlock and TimeBlockDbItem with the injected
 * converter, and returns them ordered by StartTime.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;



namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class TimeBlockRepository : BaseRepository<TimeBlockDbItem>, ITimeBlockRepository
    {

        private readonly TimeBlockModelConverter _converter;

        public TimeBlockRepository(IDatabaseConnectionFactory connectionFactory, TimeBlockModelConverter modelConverter) : base(connectionFactory)
        {
            _converter = modelConverter;
        }

        public IEnumerable<TimeBlock> GetTimeBlocks()
        {
            // The first ToList runs the ordered query in SQL, and the conversion then runs in
            // memory. The second ToList finishes the conversion before the lock is released.
            return WithConnection(connection => connection.Table<TimeBlockDbItem>()
                .OrderBy(tb => tb.StartTime)
                .ToList()
                .Select(tb => _converter.ConvertToDomainModel(tb))
                .ToList()
                );
        }

        public void InsertTimeBlock(TimeBlock timeBlock)
        {
            // InsertOrReplace keys on the converted item's Id. Unlike SaveTimeBlock, the resulting
            // Id is not written back to timeBlock.
            InsertOrReplace(_converter.ConvertFromDomainModel(timeBlock));
        }

        public void SaveTimeBlock(TimeBlock timeBlock)
        {
            timeBlock.Id = Upsert(_converter.ConvertFromDomainModel(timeBlock));
        }
        public void DeleteTimeBlock(TimeBlock timeBlock)
        {
            // Delete with an object removes the row whose primary key matches the converted item,
            // so timeBlock must carry its stored Id.
            WithConnection(connection => connection.Delete(_converter.ConvertFromDomainModel(timeBlock)));
        }
    }
}
