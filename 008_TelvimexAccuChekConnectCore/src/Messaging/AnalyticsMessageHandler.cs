/*
 * Turns hub messages about saved logbook entries and saved bolus recommendations into analytics
 * events sent through the event tracker. The constructor subscribes both handlers and keeps the
 * returned tokens, and Dispose releases them, so the handlers run on each matching publish only
 * until then. The entry handler checks each part of the entry on its own and emits one event per
 * part that is filled in, passing a count for list-like parts and 1 for the rest. The
 * recommendation handler emits a label for the recommendation type and its inputs. It then emits
 * events saying whether the user's actual value came within 0.01 of the recommended one.
 */
using System;
using System.Linq;
using Autofac;
using Telvimex.AccuChekConnect.Core.CustomAttributes;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    [MessageHub]
    public class AnalyticsMessageHandler : IDisposable
    {
        /// <summary>
        /// Receives every event this class emits; all calls go through TrackEvent with value 1 or
        /// an item count.
        /// </summary>
        private readonly IEventTracker _eventTracker;

        /// <summary>
        /// The subscription tokens are the only handle for removing the handlers, so both are kept
        /// for Dispose.
        /// </summary>
        private readonly IDisposable _entrySavedMessageSubscription;
        private readonly IDisposable _recommendationSavedMessageSubscription;

        public AnalyticsMessageHandler(IEventTracker eventTracker, ITinyMessengerHub messageHub)
        {
            _eventTracker = eventTracker;

            // Subscribing here means the handlers are live as soon as the object is built; no
            // separate start call exists.
            _entrySavedMessageSubscription = messageHub.Subscribe<LogbookEntrySavedMessage>(HandleLogbookEntrySaved);
            _recommendationSavedMessageSubscription = messageHub.Subscribe<BolusRecommendationSavedMessage>(HandleBolusRecommendationSaved);
        }

        /// <summary>
        /// Releases both subscriptions, after which saves publish nothing to the tracker; virtual
        /// so a subclass can add its own cleanup.
        /// </summary>
        public virtual void Dispose()
        {
            _entrySavedMessageSubscription.Dispose();
            _recommendationSavedMessageSubscription.Dispose();
        }

        /// <summary>
        /// The checks are independent, so one entry can yield many events: an entry with a BG
        /// value, two notes and carbs emits logbookEntrySavedWithNotes with 2, plus
        /// logbookEntrySavedWithBg and logbookEntrySavedWithCarbs with 1 each. Content, Meal,
        /// BgValue, Insulin and BloodPressure are dereferenced without null checks, so they must be
        /// set; only Exercise may be null.
        /// </summary>
        private void HandleLogbookEntrySaved(LogbookEntrySavedMessage message)
        {
            // Log HealthState events
            if (message.Content.HealthEvents.Any())
            {
                // The value sent is the number of items, not 1, so dashboards get totals per
                // entry; the list is enumerated twice, by Any and by Count.
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithHealthState",
                    message.Content.HealthEvents.Count());
            }

            // Log Medication information
            if (message.Content.Medications.Any())
            {
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithMedication",
                    message.Content.Medications.Count());
            }

            // Log Notes
            if (message.Content.Notes.Any())
            {
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithNotes",
                    message.Content.Notes.Count());
            }

            // Log Pictures
            if (message.Content.Pictures.Any())
            {
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithPhotos",
                    message.Content.Pictures.Count());
            }

            // Log part of testing in pairs event
            if (message.Content.StructuredTestType == StructuredTestType.Pair)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntryPartOfTestingInPairsTest", 1);

            // Log part of 3 day test event
            if (message.Content.StructuredTestType == StructuredTestType.ThreeDay)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntryPartOfThreeDayTest", 1);

            // Log entry saved with BG
            if (message.Content.BgValue.HasBgValue)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithBg", 1);

            // Log entry saved with Bg Flag
            if (message.Content.BgEventValue != BgEvent.None)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithBgFlag", 1);

            // Log entry saved with meal size
            if (message.Content.Meal.IsSize && message.Content.Meal.Size != MealSize.None)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithMealSize", 1);

            // Log entry saved with carbs
            if (message.Content.Meal.IsCarb)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithCarbs", 1);

            // Log entry saved with calories
            if (message.Content.Meal.IsCalorie)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithCalories", 1);

            // Log entry saved with Energy Level
            if (message.Content.EnergyLevelType != EnergyLevelType.None)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithEnergyLevel", 1);

            // Log entry saved with Exercise
            if (message.Content.Exercise != null && (message.Content.Exercise.Duration.HasValue || !message.Content.Exercise.Type.Title.Equals(
                    AppResources.EntryExerciseEmpty,
                    StringComparison.CurrentCultureIgnoreCase)))
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithExercise", 1);

            // Log entry saved with Rapid Acting Insulin
            if (message.Content.Insulin.Dose.HasValue)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithInsulin", 1);

            // Log entry saved with Blood Pressure
            if (message.Content.BloodPressure.Diastolic != null)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithBloodPressure", 1);

            // Log entry saved with weight
            if (message.Content.Weight != null)
                _eventTracker.TrackEvent("metrics", "metrics", "logbookEntrySavedWithWeight", 1);
        }

        /// <summary>
        /// A null RecType emits nothing, and so does a type outside the three cases. Each handled
        /// case makes three TrackEvent calls: the type label, then the followed or not-followed
        /// advisor event, then the same outcome under a category picked by the meal kind. The
        /// message's Recommendation and LogBookEntry must be non-null.
        /// </summary>
        private void HandleBolusRecommendationSaved(BolusRecommendationSavedMessage message)
        {
            if (message.Recommendation.RecType != null)
            {
                switch (message.Recommendation.RecType.Value)
                {
                    // The label depends on the inputs: BG plus carbs, BG only, or else CarbOnly,
                    // which also covers an entry with neither. It counts as followed when the
                    // recommended total injection and the actual insulin are both present and
                    // differ by less than 0.01. For example, 2.00 against 2.005 is followed and
                    // 2.00 against 2.02 is not. A missing value on either side counts as not
                    // followed.
                    case RecommendationAction.RecommendationType.DO_NOTHING:

                        // Log Order by Bolus Advisor
                        if (message.LogBookEntry.BgValue.HasBgValue && message.LogBookEntry.Meal.IsCarb)
                            TrackBolusAdvisorEvent("advisorRecommendationDoNothingCarbBg");
                        else if (message.LogBookEntry.BgValue.HasBgValue)
                            TrackBolusAdvisorEvent("advisorRecommendationDoNothingBgOnly");
                        else
                            TrackBolusAdvisorEvent("advisorRecommendationDoNothingCarbOnly");

                        // Log if Recommendation Followed
                        if (message.Recommendation.RecTotalInject.HasValue
                            && message.Recommendation.ActualInsulin.HasValue
                            && System.Math.Abs(
                                message.Recommendation.RecTotalInject.Value - message.Recommendation.ActualInsulin.Value) < 0.01)
                            TrackRecommendationFollowed(message.LogBookEntry.Meal.IsFixedMeal);

                        // Log if Recommendation Not Followed
                        else
                            TrackRecommendationNotFollowed(message.LogBookEntry.Meal.IsFixedMeal);
                        break;

                    // Only one label, whatever BG or carbs the entry has; following is judged on
                    // carbs, RecCarbEat against ActualCarbs, with the same 0.01 tolerance and
                    // missing-value rule.
                    case RecommendationAction.RecommendationType.EAT:

                        // Log Order by Bolus Advisor
                        TrackBolusAdvisorEvent("advisorRecommendationEat");

                        // Log if Recommendation Followed
                        if (message.Recommendation.RecCarbEat.HasValue
                            && message.Recommendation.ActualCarbs.HasValue
                            && System.Math.Abs(
                                message.Recommendation.RecCarbEat.Value - message.Recommendation.ActualCarbs.Value) < 0.01)
                            TrackRecommendationFollowed(message.LogBookEntry.Meal.IsFixedMeal);

                        // Log if Recommendation Not Followed
                        else
                            TrackRecommendationNotFollowed(message.LogBookEntry.Meal.IsFixedMeal);

                        break;

                    // The label choice and follow test match DO_NOTHING but with Inject labels, so
                    // an entry without BG gets InjectCarbOnly even when IsCarb is false.
                    case RecommendationAction.RecommendationType.INJECT:

                        // Log Order by Bolus Advisor
                        if (message.LogBookEntry.BgValue.HasBgValue && message.LogBookEntry.Meal.IsCarb)
                            TrackBolusAdvisorEvent("advisorRecommendationInjectCarbBg");
                        else if (message.LogBookEntry.BgValue.HasBgValue)
                            TrackBolusAdvisorEvent("advisorRecommendationInjectBgOnly");
                        else
                            TrackBolusAdvisorEvent("advisorRecommendationInjectCarbOnly");

                        // Log if Recommendation Followed
                        if (message.Recommendation.RecTotalInject.HasValue
                            && message.Recommendation.ActualInsulin.HasValue
                            && System.Math.Abs(
                                message.Recommendation.RecTotalInject.Value - message.Recommendation.ActualInsulin.Value) < 0.01)
                            TrackRecommendationFollowed(message.LogBookEntry.Meal.IsFixedMeal);

                        // Log if Recommendation Not Followed
                        else
                            TrackRecommendationNotFollowed(message.LogBookEntry.Meal.IsFixedMeal);
                        break;
                }
            }
        }

        /// <summary>
        /// Emits two events: the shared advisor label under metrics, and recommendationFollowed
        /// with an empty label under advisorMealDose for fixed meals or advisorCountCarbs
        /// otherwise.
        /// </summary>
        private void TrackRecommendationFollowed(bool isFixedMeal)
        {
            var category = isFixedMeal ? "advisorMealDose" : "advisorCountCarbs";
            TrackBolusAdvisorEvent("advisorRecommendationFollowed");
            _eventTracker.TrackEvent(category, "recommendationFollowed", "", 1);
        }

        /// <summary>
        /// The mirror of TrackRecommendationFollowed with the not-followed names, so the two
        /// outcomes share categories and can be compared directly.
        /// </summary>
        private void TrackRecommendationNotFollowed(bool isFixedMeal)
        {
            var category = isFixedMeal ? "advisorMealDose" : "advisorCountCarbs";
            TrackBolusAdvisorEvent("advisorRecommendationNotFollowed");
            _eventTracker.TrackEvent(category, "recommendationNotFollowed", "", 1);
        }

        /// <summary>
        /// Every advisor label goes under the metrics category and advisor action with value 1.
        /// </summary>
        private void TrackBolusAdvisorEvent(string label)
        {
            _eventTracker.TrackEvent("metrics", "advisor", label, 1);
        }
    }
}
