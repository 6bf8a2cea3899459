using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The rules entries must meet to count towards a testing-in-pairs test.
    /// </summary>
    public interface ITipTestLogic
    {
        IEnumerable<string> ValidateEntry(DateTimeWrapper currentTime, LogBookEntry entry, bool isEditing, TipTest tipTest);
        bool HasValidTimeRange(LogBookEntry entry, TipTest test);
        Day GetDayForTipEvent(LogBookEntry entry, TipTest tipTest);
    }
}
