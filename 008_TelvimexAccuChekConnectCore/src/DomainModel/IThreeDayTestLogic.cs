using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The rules entries must meet to count towards a three-day profile.
    /// </summary>
    public interface IThreeDayTestLogic
    {
        IEnumerable<string> ValidateEntry(DateTimeWrapper currentTime, LogBookEntry entry, bool isEditing, ThreeDayTest threeDayTest);
        bool HasValidTimeRange(LogBookEntry entry, ThreeDayTest test);
        Day GetDayForThreeDayEvent(LogBookEntry entry, ThreeDayTest threeDayTest);
    }
}
