using System;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    /// <summary>
    /// Converter class for converting a <see cref="StructuredTest"/> instances of <see cref="ThreeDayTest"/> and a <see cref="TipTest"/> to a <see cref="StructuredTestDbItem"/> and vice versa.
    /// </summary>
    public class StructuredTestModelConverter
    {
        /// <summary>
        /// Converts a 3 day program data protocol model to a database entity.
        /// </summary>
        /// <returns>The database entity instance.</returns>
        /// <param name="test">The <see cref="ThreeDayTest"/> instance to convert.</param>
        public StructuredTestDbItem ConvertToPersistenceModel(ThreeDayTest test)
        {
            var testDbItem = new StructuredTestDbItem
            {
                Id = test.GetId(),
                BreakfastTime = test.GetBreakfastTime().TotalMinutes(),
                LunchTime = test.GetLunchTime().TotalMinutes(),
                DinnerTime = test.GetDinnerTime().TotalMinutes(),
                Bedtime = test.GetBedTime().TotalMinutes(),
                StartDate = test.GetStartDate().TimeInMillisSinceJan1970,
                StartDateText = test.GetStartDateText() ?? UIDateTimeFormatter.DateTimeWrapperToDateString(test.GetStartDate()),
                ReminderType = test.GetReminderType().ToString(),
                Status = test.GetStatus().ToString(),
                Uuid = test.GetUUID(),
                Type = test.Type.ToString()
            };

            return testDbItem;
        }

        /// <summary>
        /// Converts a tip data protocol model to a database entity.
        /// </summary>
        /// <returns>The database entity instance.</returns>
        /// <param name="test">The <see cref="TipTest"/> instance to convert.</param>
        public StructuredTestDbItem ConvertToPersistenceModel(TipTest test)
        {
            // Meal-time columns are not set here and stay 0 in tip rows. Response columns are
            // likewise unused by three-day rows.
            var testDbItem = new StructuredTestDbItem
            {
                Id = test.GetId(),
                EventType = test.GetEventType().ToString(),
                EventSubtype = test.GetEventSubtype(),
                EventTime = test.GetEventTime().TotalMinutes(),
                StartDate = test.GetStartDate().TimeInMillisSinceJan1970,
                StartDateText = test.GetStartDateText() ?? UIDateTimeFormatter.DateTimeWrapperToDateString(test.GetStartDate()),
                Threshold = test.GetBgThreshold() == null ? null : (decimal?)test.GetBgThreshold().ValueInMgdl(),
                Duration = (int)test.GetEventDuration().TotalMinutes,

                ReminderType = test.GetReminderType().ToString(),
                Status = test.GetStatus().ToString(),
                Uuid = test.GetUUID(),
                Type = test.Type.ToString(),

                Response1 = test.GetResponse1(),
                Response2 = test.GetResponse2(),
                Response3 = test.GetResponse3(),
            };

            return testDbItem;
        }

        /// <summary>
        /// Converts a database entity to a structured test.
        /// </summary>
        /// <returns>The <see cref="StructuredTest"/> instance or <c>null</c> if databaseItem is null.</returns>
        /// <param name="databaseItem">The database entity.</param>
        public StructuredTest ConvertToDomainModel(StructuredTestDbItem databaseItem)
        {
            if (databaseItem == null)
            {
                return null;
            }

            StructuredTest structuredTest;
            // Type decides which converter runs, so it must be written by both persistence
            // methods.
            var structuredTestType = EnumUtil.Parse<StructuredTestType>(databaseItem.Type);
            // Every type except ThreeDay is read as a tip test, including types added later.
            if (structuredTestType != StructuredTestType.ThreeDay)
            {
                structuredTest = ConvertToDomainModelTip(databaseItem);
            }
            else
            {
                structuredTest = ConvertToDomainModel3DP(databaseItem);
            }
                
            return structuredTest;
        }
        /// <summary>
        /// Convert database item to 3DP domain model.
        /// </summary>
        /// <returns>The domain model for 3DP.</returns>
        /// <param name="databaseItem">The 3DP database entity.</param>
        public ThreeDayTest ConvertToDomainModel3DP(StructuredTestDbItem databaseItem)
        {
            // Only three-day columns are read. Event, threshold and response columns are ignored
            // for these rows.
            ThreeDayTest test = new ThreeDayTest(
                                    new DateTimeWrapper(databaseItem.StartDate), 
                                    databaseItem.StartDateText,
                                    Time.FromMinutes(
                                       databaseItem.BreakfastTime), 
                                       Time.FromMinutes(databaseItem.LunchTime), 
                                       Time.FromMinutes(databaseItem.DinnerTime), 
                                       Time.FromMinutes(databaseItem.Bedtime), 
                                       EnumUtil.Parse<StructuredTestReminderType>(databaseItem.ReminderType),
                                       databaseItem.Status == null ? StructuredTestStatus.NONE : (StructuredTestStatus)Enum.Parse(typeof(StructuredTestStatus), databaseItem.Status));
            
            test.SetId(databaseItem.Id);
            test.SetUUID(databaseItem.Uuid);

            return test;
        }
        /// <summary>
        /// Convert database item to tip domain model.
        /// </summary>
        /// <returns>The domain model for TIP.</returns>
        /// <param name="databaseItem">The tip database entity.</param>
        public TipTest ConvertToDomainModelTip(StructuredTestDbItem databaseItem)
        {
            TipTest test = new TipTest();

            test.SetStartDate(new DateTimeWrapper(databaseItem.StartDate));
            test.SetStartDateText(databaseItem.StartDateText);
            test.SetReminderType(EnumUtil.Parse<StructuredTestReminderType>(databaseItem.ReminderType));
            test.SetStatus(databaseItem.Status == null ? StructuredTestStatus.NONE : (StructuredTestStatus)Enum.Parse(typeof(StructuredTestStatus), databaseItem.Status));

            // Parsed into a nullable enum type, so the event type is optional here.
            test.SetEventType(EnumUtil.Parse<StructuredTestEventType?>(databaseItem.EventType));
            test.SetEventSubtype(databaseItem.EventSubtype);
            test.SetEventTime(Time.FromMinutes(databaseItem.EventTime));
            test.SetEventDuration(TimeSpan.FromMinutes(databaseItem.Duration));
            // The decimal cast is safe after the null check. The unit is fixed to mg/dL to match
            // how the value was written.
            test.SetBgThreshold(databaseItem.Threshold == null ? null : new Bg((decimal)databaseItem.Threshold, DomainModel.Units.BloodGlucoseUnit.Mgdl));
            test.SetResponse1(databaseItem.Response1);
            test.SetResponse2(databaseItem.Response2);
            test.SetResponse3(databaseItem.Response3);
            test.SetId(databaseItem.Id);
            test.SetUUID(databaseItem.Uuid);

            return test;
        }
    }
}
