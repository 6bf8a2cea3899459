using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    /// <summary>
    /// Converter class for converting a <see cref="Day"/> to a <see cref="DayDbItem"/> and vice versa.
    /// </summary>
    public class DayModelConverter
    {
        /// <summary>
        /// Converts a day domain model to a day database entity.
        /// </summary>
        /// <returns>The database entity.</returns>
        /// <param name="day">The <see cref="Day"/> instance to convert.</param>
        public DayDbItem ConvertToPersistenceModel(Day day)
        {
            // A null status is written as null, but on read it comes back as INVALID. A null
            // status therefore does not round-trip.
            var dayDbItem = new DayDbItem
            {
                Id = day.GetId(),
                Date = day.GetDate()?.TimeInMillisSinceJan1970 ?? 0,
                Number = day.GetDayNumber(),
                Status = day.GetStatus() == null ? null : day.GetStatus().ToString(),
                StructuredTestId = day.GetTestId()
            };

            return dayDbItem;
        }

        /// <summary>
        /// Converts a day database entity to day domain model.
        /// </summary>
        /// <returns>The day domain model instance or <c>null</c> if databaseItem is null.</returns>
        /// <param name="databaseItem">The day database entity.</param>
        public Day ConvertToDayDomainModel(DayDbItem databaseItem)
        {
            if (databaseItem == null)
            {
                return null;
            }

            Day day = new Day();
            HydrateDomainModel(day, databaseItem);
            return day;
        }

        /// <summary>
        /// Converts a day database entity to event pair domain model.
        /// </summary>
        /// <returns>The event pair domain model instance or <c>null</c> if databaseItem is null.</returns>
        /// <param name="databaseItem">The day database entity.</param>
        public EventPair ConvertToPairDomainModel(DayDbItem databaseItem)
        {
            // EventPair is hydrated through the Day overload, so it shares the Day columns and
            // nothing more.
            if (databaseItem == null)
            {
                return null;
            }

            EventPair eventPair = new EventPair();
            HydrateDomainModel(eventPair, databaseItem);
            return eventPair;
        }

        private void HydrateDomainModel(Day day, DayDbItem databaseItem)
        {
            day.SetId(databaseItem.Id);
            // Only epoch milliseconds are stored, so the original time zone of the date is lost.
            day.SetDate(new DateTimeWrapper(databaseItem.Date));
            day.SetTestId(databaseItem.StructuredTestId);
            day.SetDayNumber(databaseItem.Number);
            // Enum.Parse is case-sensitive and throws ArgumentException for any stored name that
            // DayStatus does not define.
            day.SetStatus(databaseItem.Status == null ? DayStatus.INVALID : (DayStatus)System.Enum.Parse(typeof(DayStatus), databaseItem.Status));
        }
    }
}
