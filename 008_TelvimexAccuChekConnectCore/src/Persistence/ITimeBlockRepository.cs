/*
 * Lists, saves, inserts and deletes TimeBlock entries. Every single-item method takes the
 * TimeBlock itself rather than an id.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface ITimeBlockRepository : IRepository
    {
        IEnumerable<TimeBlock> GetTimeBlocks();

        void SaveTimeBlock(TimeBlock timeBlock);

        void InsertTimeBlock(TimeBlock timeBlock);

        void DeleteTimeBlock(TimeBlock timeBlock);
    }
}
