/*
 * Holds one logbook entry: a blood glucose value with its event tag and optional exercise,
 * insulin, meal, blood pressure, weight, notes, medications, health events and pictures. Its
 * properties raise change notifications. Several values live in Validatable wrappers built in the
 * constructor with their range and date rules. Validate merges those errors with the meal range
 * checks, errors for photos whose field is empty, and a check that a tagged event carries a
 * glucose value. Assigning MeterReading or RecommendationAction sets a flag and stamps that object
 * with this entry's Uuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Autofac.Core;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.DomainModel.Validation;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Json;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// OptOut serialization writes every public member unless it is marked JsonIgnore; BgEventGroup
    /// is excluded because the BgEventValue setter rebuilds it from the stored event.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class LogBookEntry : PropertyChangedBase, IHasTimestamp
    {
        /// <summary>
        /// Supplies the units returned by the Get*Unit methods and used for the range texts built
        /// in the constructor and in Validate.
        /// </summary>
        private readonly IDisplayUnits _displayUnits;
        private int _id;
        private MeterReading _meterReading;
        private bool _fromMeter;
        private RecommendationAction _recommendationAction;
        private bool _hasRecommendation;
        private bool _advisorEligible;
        private bool _verified;
        /// <summary>
        /// Starts true, so a new entry counts as usable for a recommendation until a caller clears
        /// it.
        /// </summary>
        private bool _validForRecommendation = true;
        /// <summary>
        /// Values kept in Validatable wrappers are paired with their validators here. The
        /// properties below pass the wrapper's Value by ref, so RaiseAndSetIfChanged writes into
        /// the same slot the wrapper was built with.
        /// </summary>
        private readonly Validatable<BgValue> _bgValue;
        private BgEvent _bgEventValue;
        private StructuredTestType _structuredTestType;
        private readonly Validatable<Exercise> _exercise;
        private readonly Validatable<InsulinDose> _insulin;
        /// <summary>
        /// Kept non-null because the Meal setter falls back to Meal.Default, so Validate and
        /// EmptyFieldNames can call into _meal without a null check.
        /// </summary>
        private Meal _meal = Meal.Default;
        private readonly Validatable<BloodPressure> _bloodPressure;
        private BgEventGroup _bgEventGroup;
        private readonly Validatable<DateTimeWrapper> _timestamp;
        private TimeZoneId _timeZone = TimeZoneId.Local;
        /// <summary>
        /// Changed only through AddPicture, RemovePicture and SetPictures; outside code sees it
        /// through a read-only interface.
        /// </summary>
        private readonly ItemTrackingObservableCollection<Picture> _pictures = new ItemTrackingObservableCollection<Picture>();
        private List<Note> _notes = new List<Note>();
        private List<Medication> _medications = new List<Medication>();
        private List<HealthEvent> _healthEvents = new List<HealthEvent>();
        private readonly Validatable<Weight> _weight;
        private EnergyLevelType _energyLevelType;
        /// <summary>
        /// Each instance gets a fresh GUID string; it is copied into a MeterReading or
        /// RecommendationAction at the moment that object is assigned.
        /// </summary>
        private string _uuid = Guid.NewGuid().ToString();

        public LogBookEntry(IDisplayUnits displayUnits)
        {
            _displayUnits = displayUnits;
            var bgValue = new BgValue(displayUnits);
            // The error text comes from a lambda, so the range message is formatted in the current
            // BG unit only when an error is reported.
            _bgValue = new Validatable<BgValue>(bgValue, new ValidatorPair<BgValue>(BgValue.ValidateBg, () => GetInvalidBgRangeString(displayUnits)));
            _bloodPressure = new Validatable<BloodPressure>(new BloodPressure(), BloodPressure.GetValidations(displayUnits).ToArray());
            // Both timestamp rules are instance methods that read FromMeter when validation runs,
            // not when they are registered. NewFromMeter setting FromMeter after construction
            // therefore still exempts meter entries from both date limits.
            _timestamp = new Validatable<DateTimeWrapper>(DateTimeWrapper.Now, new ValidatorPair<DateTimeWrapper>(DateIsNotInFuture, () => ErrorResources.ErrorEntryDateFuture), new ValidatorPair<DateTimeWrapper>(DateIsNotTooFarInPast, () => ErrorResources.ErrorEntryDateTooFarInPast));
            _exercise = new Validatable<Exercise>(DomainModel.Exercise.Default, DomainModel.Exercise.Validators);
            _insulin = new Validatable<InsulinDose>(InsulinDose.Empty, InsulinDose.Validators);

            // Weight starts as null, which EmptyFieldNames treats as no weight entered.
            _weight = new Validatable<Weight>(null, new ValidatorPair<Weight>(Weight.Validate, () => WeightValidationError.GetInvalidRangeString(displayUnits.WeightUnit, DomainModel.Weight.Min, DomainModel.Weight.Max)));
            FromMeter = false;
            DayId = null;
        }

        public static LogBookEntry NewFromMeter(Bg meterBGValue, IDisplayUnits displayUnits)
        {
            // Initializer assignments run after the constructor. BgValue has only a getter, so the
            // nested initializer sets DomainValue on the BgValue instance the constructor created
            // rather than replacing it.
            return new LogBookEntry(displayUnits)
            {
                FromMeter = true,
                BgEventValue = BgEvent.None,
                Meal = Meal.Default,
                Verified = false,
                AdvisorEligible = false,
                ValidForRecommendation = true,
                TimeZone = TimeZoneId.Local,
                BgValue = {DomainValue = meterBGValue }
            };
        }

        #region Log book entry Fields

        public int Id
        {
            get { return _id; }
            set { RaiseAndSetIfChanged(ref _id, value); }
        }

        public MeterReading MeterReading
        {
            get { return _meterReading; }
            set
            {
                // FromMeter follows the reading, so assigning null clears it. The Uuid is copied
                // only here, so a later change to Uuid is not carried into an already attached
                // reading; set Uuid before MeterReading when both change.
                RaiseAndSetIfChanged(ref _meterReading, value);
                FromMeter = _meterReading != null;
                if (_meterReading != null)
                {
                    // set uuid of the logbook entry
                    _meterReading.LogBookEntryUuid=Uuid;
                }
            }
        }

        public bool FromMeter
        {
            get { return _fromMeter; }
            private set { RaiseAndSetIfChanged(ref _fromMeter, value); }
        }

        public RecommendationAction RecommendationAction
        {
            get { return _recommendationAction; }
            set
            {
                // Same pattern as MeterReading: HasRecommendation tracks whether an action is
                // present, and the action is stamped with the current Uuid.
                RaiseAndSetIfChanged(ref _recommendationAction, value);
                HasRecommendation = _recommendationAction != null;
                if (_recommendationAction != null)
                {
                    // set uuid of the logbook entry
                    _recommendationAction.LogbookEntryUUID=Uuid;
                }
            }
        }

        public bool HasRecommendation
        {
            get { return _hasRecommendation; }
            private set { RaiseAndSetIfChanged(ref _hasRecommendation, value); }
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="LogBookEntry" /> has a meal recommendation that can be displayed to
        ///     the patient
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has a displayable recommendation; otherwise, <c>false</c>.
        /// </value>
        public bool HasDisplayableRecommendation
        {
            // HasRecommendation is checked first and is only true while RecommendationAction is
            // non-null, so RecType is never read through a null action.
            get { return HasRecommendation && RecommendationAction.RecType.HasValue; }
        }

        public bool ValidForRecommendation
        {
            get { return _validForRecommendation; }
            set { RaiseAndSetIfChanged(ref _validForRecommendation, value); }
        }

        public bool AdvisorEligible
        {
            get { return _advisorEligible; }
            set { RaiseAndSetIfChanged(ref _advisorEligible, value); }
        }

        public bool Verified
        {
            get { return _verified; }
            set { RaiseAndSetIfChanged(ref _verified, value); }
        }

        public BgValue BgValue
        {
            get { return _bgValue.Value; }
        }

        public BgEvent BgEventValue
        {
            get { return _bgEventValue; }
            set
            {
                RaiseAndSetIfChanged(ref _bgEventValue, value);
                // BgEventGroup is recomputed on every assignment; for example, LunchAfter sets it
                // to Lunch.
                BgEventGroup = DetermineBgEventGroup(value);
            }
        }

        public StructuredTestType StructuredTestType
        {
            get { return _structuredTestType; }
            set { RaiseAndSetIfChanged(ref _structuredTestType, value); }
        }

        public Exercise Exercise
        {
            get { return _exercise.Value; }
            set { RaiseAndSetIfChanged(ref _exercise.Value, value); }
        }

        public InsulinDose Insulin
        {
            get { return _insulin.Value; }
            set { RaiseAndSetIfChanged(ref _insulin.Value, value); }
        }

        public Meal Meal
        {
            get { return _meal; }
            // Null is replaced by Meal.Default, which keeps _meal non-null.
            set { RaiseAndSetIfChanged(ref _meal, value ?? DomainModel.Meal.Default); }
        }

        public BloodPressure BloodPressure
        {
            get { return _bloodPressure.Value; }
            set { RaiseAndSetIfChanged(ref _bloodPressure.Value, value); }
        }

        [JsonIgnore]
        public BgEventGroup BgEventGroup
        {
            get { return _bgEventGroup; }
            private set { RaiseAndSetIfChanged(ref _bgEventGroup, value); }
        }

        public DateTimeWrapper Timestamp
        {
            get { return _timestamp.Value; }
            set { RaiseAndSetIfChanged(ref _timestamp.Value, value); }
        }

        [JsonConverter(typeof(TimeZoneIdConverter))]
        public TimeZoneId TimeZone
        {
            get { return _timeZone; }
            set { RaiseAndSetIfChanged(ref _timeZone, value); }
        }

        public IReadOnlyItemTrackingCollection<Picture> Pictures
        {
            get { return _pictures; }
        }

        public IEnumerable<Note> Notes
        {
            get { return _notes; }
            // The incoming sequence is copied with ToList, so later changes to the caller's
            // collection do not reach the entry; a null value throws from ToList.
            set { _notes = value.ToList(); }
        }

        public IEnumerable<Medication> Medications
        {
            get { return _medications; }
            set { _medications = value.ToList(); }
        }

        public IEnumerable<HealthEvent> HealthEvents
        {
            get { return _healthEvents; }
            set { _healthEvents = value.ToList(); }
        }

        public Weight Weight
        {
            get { return _weight.Value; }
            set { RaiseAndSetIfChanged(ref _weight.Value, value); }
        }

        public EnergyLevelType EnergyLevelType
        {
            get { return _energyLevelType; }
            set { RaiseAndSetIfChanged(ref _energyLevelType, value); }
        }

        public string Uuid
        {
            get { return _uuid; }
            set { RaiseAndSetIfChanged(ref _uuid, value); }
        }

        /// <summary>
        /// Left null by the constructor; nothing else in this class reads or writes it.
        /// </summary>
        public int? DayId { get; set; }

        #endregion

        public override void Dispose()
        {
            // Only the glucose value is disposed here before the base disposal runs.
            _bgValue.Value.SafeDispose();
            base.Dispose();
        }

        public BloodGlucoseUnit GetBgUnit()
        {
            // The Get*Unit methods return the display units captured at construction.
            return _displayUnits.BgUnit;
        }

        public BloodPressureUnit GetBloodPressureUnit()
        {
            return _displayUnits.BloodPressureUnit;
        }

        public CarbUnit GetCarbUnit()
        {
            return _displayUnits.CarbUnit;
        }

        public WeightUnit GetWeightUnit()
        {
            return _displayUnits.WeightUnit;
        }

        public CalorieUnit GetCalorieUnit()
        {
            return _displayUnits.CalorieUnit;
        }

        public bool IsTiPPreEvent()
        {
            // In TiP mode, Fasting counts as a post event and Bedtime as a pre event, the reverse
            // of IsPreEvent and IsPostEvent.
            return IsPreEvent(true);
        }

        public bool IsPreEvent()
        {
            return IsPreEvent(false);
        }

        private bool IsPreEvent(bool isTip)
        {
            // Pre events are the pre-meal set plus ExerciseBefore, InsulinBefore, HighBg and
            // LowBg. Example: Fasting is a pre event when isTip is false, but IsTiPPreEvent
            // returns false for it while IsTiPPostEvent returns true.
            return   IsPreMealEvent(isTip) || 
                    _bgEventValue == BgEvent.ExerciseBefore ||
                    _bgEventValue == BgEvent.InsulinBefore ||
                    _bgEventValue == BgEvent.HighBg ||
                    _bgEventValue == BgEvent.LowBg;
        }

        public bool IsTiPPostEvent()
        {
            return IsPostEvent(true);
        }

        public bool IsPostEvent()
        {
            return IsPostEvent(false);
        }

        private bool IsPostEvent(bool isTip)
        {
            // Mirrors IsPreEvent: Bedtime counts as post only when isTip is false and Fasting only
            // when it is true, so for a given mode each of those two events lands on exactly one
            // side.
            return IsPostMealEvent(isTip) || 
                   IsFastingPostEvent(isTip) || 
                   _bgEventValue == BgEvent.ExerciseAfter ||
                   _bgEventValue == BgEvent.InsulinAfter ||
                   _bgEventValue == BgEvent.HighBgAfter ||
                   _bgEventValue == BgEvent.LowBgAfter;
        }

        public bool IsPreMealEvent( bool isTip = false)
        {
            // Fasting and Bedtime join the pre-meal set through the isTip-dependent helpers; the
            // four meal-before events always belong to it.
            return IsFastingPreEvent(isTip) || 
                   _bgEventValue == BgEvent.BreakfastBefore || 
                   _bgEventValue == BgEvent.LunchBefore || 
                   _bgEventValue == BgEvent.DinnerBefore || 
                   _bgEventValue == BgEvent.SnackBefore || 
                   IsBedtimePreEvent(isTip);
        }

        public bool IsPostMealEvent(bool isTip = false)
        {
            return _bgEventValue == BgEvent.BreakfastAfter || 
                   _bgEventValue == BgEvent.LunchAfter || 
                   _bgEventValue == BgEvent.DinnerAfter || 
                   _bgEventValue == BgEvent.SnackAfter || 
                   IsBedtimePostEvent(isTip);
        }

        private bool IsFastingPreEvent(bool isTip)
        {
            return _bgEventValue == BgEvent.Fasting && !isTip;
        }

        private bool IsFastingPostEvent(bool isTip)
        {
            return _bgEventValue == BgEvent.Fasting && isTip;
        }

        private bool IsBedtimePreEvent(bool isTip)
        {
            return _bgEventValue == BgEvent.Bedtime && isTip;
        }

        private bool IsBedtimePostEvent(bool isTip)
        {
            return _bgEventValue == BgEvent.Bedtime && !isTip;
        }

        public void SetNotes(IEnumerable<string> notes)
        {
            // Existing notes are discarded. Each string becomes a Note stamped with the current
            // time, so setting identical text again still produces new Created values.
            _notes.Clear();
            foreach (var note in notes)
            {
                _notes.Add(new Note
                {
                    Text = note,
                    Created = DateTimeWrapper.Now
                });
            }
        }

        public void SetMedications(IEnumerable<string> medications)
        {
            // Same replace-and-stamp pattern as SetNotes, applied to medication names.
            _medications.Clear();
            foreach (var medication in medications)
            {
                _medications.Add(new Medication
                {
                    Text = medication,
                    Created = DateTimeWrapper.Now
                });
            }
        }

        public void SetHealthEvents(IEnumerable<HealthEvent> events)
        {
            // Refills the existing list in place, so the list instance behind HealthEvents stays
            // the same.
            _healthEvents.Clear();
            foreach (var hEvent in events)
            {
                _healthEvents.Add(hEvent);
            }
        }

        public void AddPicture(Picture picture)
        {
            _pictures.Add(picture);
        }

        public void RemovePicture(Picture picture)
        {
            _pictures.Remove(picture);
        }

        public void SetPictures(IEnumerable<Picture> pictures)
        {
            _pictures.Replace(pictures);
        }

        public IEnumerable<Picture> GetPicturesOfType(Picture.PictureType pictureType)
        {
            // Lazy filter over the live collection; it reflects pictures added or removed before
            // it is enumerated.
            return _pictures.Where(picture => picture.AssociatedEntry == pictureType);
        }

        private string GetInvalidBgRangeString(IDisplayUnits displayUnits)
        {
            // The range text uses BgValue.Min and BgValue.Max in the given BG unit.
            return BgRangeValidationError.GetInvalidRangeString(displayUnits.BgUnit, BgValue.Min, BgValue.Max);
        }


        private BgEventGroup DetermineBgEventGroup(BgEvent bgEvent)
        {
            // The before and after variants of one activity share a group, while Bedtime and
            // Fasting each map to their own group. Any enum value not listed throws
            // ArgumentOutOfRangeException.
            switch (bgEvent)
            {
                case BgEvent.None:
                    return DomainModel.BgEventGroup.None;
                case BgEvent.BreakfastBefore:
                case BgEvent.BreakfastAfter:
                    return DomainModel.BgEventGroup.Breakfast;
                case BgEvent.LunchBefore:
                case BgEvent.LunchAfter:
                    return DomainModel.BgEventGroup.Lunch;
                case BgEvent.DinnerBefore:
                case BgEvent.DinnerAfter:
                    return DomainModel.BgEventGroup.Dinner;
                case BgEvent.SnackBefore:
                case BgEvent.SnackAfter:
                    return DomainModel.BgEventGroup.Snack;
                case BgEvent.Bedtime:
                    return DomainModel.BgEventGroup.Bedtime;
                case BgEvent.ExerciseBefore:
                case BgEvent.ExerciseAfter:
                    return DomainModel.BgEventGroup.Exercise;
                case BgEvent.Fasting:
                    return DomainModel.BgEventGroup.Fasting;
                case BgEvent.HighBg:
                case BgEvent.HighBgAfter:
                    return DomainModel.BgEventGroup.HighBg;
                case BgEvent.LowBg:
                case BgEvent.LowBgAfter:
                    return DomainModel.BgEventGroup.LowBg;
                case BgEvent.InsulinBefore:
                case BgEvent.InsulinAfter:
                    return DomainModel.BgEventGroup.Insulin;
                case BgEvent.Other:
                    return DomainModel.BgEventGroup.Other;
                default:
                    throw new ArgumentOutOfRangeException("bgEvent", "Unknown bg event: " + bgEvent);
            }
        }

        public IEnumerable<string> Validate(bool forRecommendation = false)
        {
            var customValidationErrors = new List<string>();
            // A tagged event without a glucose value is an error only for manual entries. Example:
            // BgEventValue = LunchBefore with no BG value and FromMeter false adds
            // ErrorBgValueNullForType, while the same entry from a meter adds nothing.
            if(BgEventValue != BgEvent.None && !BgValue.HasBgValue && !FromMeter)
            {
                customValidationErrors.Add(ErrorResources.ErrorBgValueNullForType);
            }

            // Errors come in this order: field validators, meal carb and calorie ranges (with
            // bolus-advice carb bounds when forRecommendation is true), photo errors, then the
            // custom check. ToArray runs the lazy sequences once, so enumerating the result does
            // not repeat validation.
            return this.ValidateFields()
                .Concat(_meal.Validate( Meal.GetValidations(_displayUnits, forRecommendation)))
                .Concat(PictureErrors())
                .Concat(customValidationErrors)
                .ToArray();
        }

        private bool DateIsNotInFuture(DateTimeWrapper dateTime)
        {
            // Meter timestamps are accepted as given; a manual timestamp may not be later than the
            // current time.
            return FromMeter || !dateTime.After(DateTimeWrapper.Now);
        }

        private bool DateIsNotTooFarInPast(DateTimeWrapper dateTime)
        {
            // Meter entries skip the six-month limit entirely.
            if (FromMeter) return true;

            // Seconds and milliseconds are cleared, so an entry from exactly six months ago at the
            // start of that minute still passes.
            var limit = DateTimeWrapper.Now
                .AddMonths(-6)
                .Mutate(second: 0, millisecond: 0);

            return !dateTime.Before(limit);
        }

        /// <summary>
        /// For the field a picture is attached to, returns that field's localized tag name when the
        /// field holds no value. It returns null when the field is filled or the picture type is
        /// not listed.
        /// </summary>
        private string EmptyFieldNames(Picture.PictureType type)
        {
            switch (type)
            {
                case Picture.PictureType.Bg:
                    if (BgValue.DomainValue == null)
                    {
                        return AppResources.AddPictureTagBloodGlucose;
                    }
                    return null;
                case Picture.PictureType.Meal:
                    if (!Meal.HasValue())
                    {
                        return AppResources.AddPictureTagMeal;
                    }
                    return null;
                case Picture.PictureType.Insulin:
                    if (!Insulin.Dose.HasValue)
                    {
                        return AppResources.AddPictureTagInsulin;
                    }
                    return null;
                case Picture.PictureType.Medications:
                    if (!Medications.Any())
                    {
                        return AppResources.AddPictureTagMedication;
                    }
                    return null;
                case Picture.PictureType.Exercise:
                    // Exercise counts as empty when its type title equals the title of
                    // ExerciseType.None.
                    if (Exercise.Type.Title == ExerciseType.None.Title)
                    {
                        return AppResources.AddPictureTagExercise;
                    }
                    return null;
                case Picture.PictureType.Weight:
                    if (Weight == null)
                    {
                        return AppResources.AddPictureTagWeight;
                    }
                    return null;
                case Picture.PictureType.BloodPressure:
                    if (!BloodPressure.HasValue)
                    {
                        return AppResources.AddPictureTagBloodPressure;
                    }
                    return null;
                case Picture.PictureType.Notes:
                    if (!Notes.Any())
                    {
                        return AppResources.AddPictureTagNotes;
                    }
                    return null;
            }
            return null;
        }

        private IEnumerable<string> PictureErrors()
        {
            if (!_pictures.Any())
            {
                yield break;
            }
            // Produces one name per picture whose field is empty; Distinct is applied only when
            // joining. Example: two Bg pictures with no BG value give fields.Length 2, so the
            // plural message is chosen while the joined text names the field once.
            var fields = _pictures.Select(p => EmptyFieldNames(p.AssociatedEntry)).Where(s => s != null).ToArray();
            var fieldString = string.Join(", ", fields.Distinct());
            // Pictures whose fields all hold values produce no error.
            if (fields.Length == 0)
            {
                yield break;
            }
            if (fields.Length == 1)
            {
                yield return string.Format(ErrorResources.ErrorPhotoWithoutValueSingular, fieldString);
                yield break;
            }
            yield return string.Format(ErrorResources.ErrorPhotoWithoutValuePlural, fieldString);
        }

        public static IEnumerable<string> ValidateStructuredTest(LogBookEntry entry, StructuredTest structuredTest,
            IThreeDayTestLogic threeDayTestLogic, ITipTestLogic tipTestLogic, bool isEditing)
        {
            // Checks run in order. An entry with no structured test gets no errors. A missing BG
            // value gives one error without consulting the test logic. Otherwise the test's own
            // logic validates the entry against the current time.
            if (entry.StructuredTestType == StructuredTestType.None)
            {
                return Enumerable.Empty<string>();
            }

            if (!entry.BgValue.HasBgValue)
            {
                return new List<string>
                {
                    ErrorResources.ErrorEntryTestRequiresBgValue
                };
            }

            // Any test type other than ThreeDay is cast to TipTest. structuredTest must therefore
            // be non-null here, and its runtime class must match its Type, or the cast throws
            // InvalidCastException.
            if (structuredTest.Type != DomainModel.StructuredTestType.ThreeDay)
            {
                return tipTestLogic.ValidateEntry(DateTimeWrapper.Now, entry, isEditing, (TipTest) structuredTest);
            }

            return threeDayTestLogic.ValidateEntry(DateTimeWrapper.Now, entry, isEditing, (ThreeDayTest) structuredTest);
        }
    }
}
