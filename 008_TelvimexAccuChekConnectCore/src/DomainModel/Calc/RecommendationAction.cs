/*
 * Records one bolus recommendation together with what the user actually did: the recommended
 * insulin and carb amounts, the actual insulin and carbs, an effect, a logbook entry link and the
 * raw calculator input and output records. Three constructors delegate to the full one with Id 0,
 * and the two shortest also take the time stamp from DateTimeWrapper.Now. A copy constructor
 * duplicates an existing action. Helper members compare actual against recommended amounts. Equals
 * and GetHashCode cover all seventeen stored properties, so two actions are equal only when their
 * runtime types match and every one of those properties matches.
 */
using System;

using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    ///     Recommendation Action
    /// </summary>
    public sealed class RecommendationAction
    {
        /// <summary>
        ///     Recommendation Type
        /// </summary>
        public enum RecommendationType
        {
            EAT,
            INJECT,
            DO_NOTHING
        }

        /// <summary>
        /// Each string equals the name of the matching RecommendationType member, so
        /// RecommendationType.INJECT.ToString() returns the same text as Inject; renaming a member
        /// without its string breaks that match.
        /// </summary>
        public const string Eat = "EAT";
        public const string Inject = "INJECT";
        public const string DoNothing = "DO_NOTHING";

        /// <summary>
        /// Stored in ActualCarbs to mark a canceled recommendation, and WasRecommendationCanceled
        /// tests for exactly this value. Being static readonly rather than const, it is read at run
        /// time instead of being copied into the code that uses it.
        /// </summary>
        public static readonly double UserCanceled = -99.0;

        #region Constructors

        /// <summary>
        /// Builds an empty action: Id 0, a time stamp taken from DateTimeWrapper.Now at
        /// construction, and null for the type, every amount, the effect, the labels, the logbook
        /// link and both calculator records.
        /// </summary>
        public RecommendationAction()
            : this(0,
                DateTimeWrapper.Now,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null)
        {
        }

        /// <summary>
        /// Sets only the recommendation type. Id is 0, the time stamp is the current one from
        /// DateTimeWrapper.Now, and every amount and record stays null until assigned.
        /// </summary>
        public RecommendationAction(RecommendationType rt)
            : this(0,
                DateTimeWrapper.Now,
                null,
                rt,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null)
        {
        }

        /// <summary>
        /// Passes every argument through unchanged to the full constructor and fixes Id at 0.
        /// </summary>
        public RecommendationAction(DateTimeWrapper ts,
            string recSettingsId,
            RecommendationType? rt,
            double? recTotalInject,
            double? bgInject,
            double? carbInject,
            double? carbEat,
            double? actInsulin,
            double? actCarbs,
            HeEventType? effectType,
            string effectLabel,
            int? effect,
            string lbeuuid,
            BolusCalculatorAdviceInput ci,
            BolusCalculatorAdviceOutput co)
            : this(0,
                ts,
                recSettingsId,
                rt,
                recTotalInject,
                bgInject,
                carbInject,
                carbEat,
                actInsulin,
                actCarbs,
                effectType,
                effectLabel,
                effect,
                lbeuuid,
                ci,
                co)
        {
        }

        /// <summary>
        /// Assigns each argument to its property one to one. FastActingInsulin is not a parameter,
        /// so it stays null here and is set only afterwards through its setter or by the copy
        /// constructor.
        /// </summary>
        public RecommendationAction(int id,
            DateTimeWrapper ts,
            string recSettingsId,
            RecommendationType? rt,
            double? recTotalInject,
            double? bgInject,
            double? carbInject,
            double? carbEat,
            double? actInsulin,
            double? actCarbs,
            HeEventType? effectType,
            string effectLabel,
            int? effect,
            string lbeuuid,
            BolusCalculatorAdviceInput ci,
            BolusCalculatorAdviceOutput co)
        {
            Id = id;
            TimeStamp = ts;
            RecommendationSettingsId = recSettingsId;
            RecType = rt;
            LogbookEntryUUID = lbeuuid;
            CalcInput = ci;
            CalcOutput = co;
            RecTotalInject = recTotalInject;
            RecBgInject = bgInject;
            RecCarbInject = carbInject;
            RecCarbEat = carbEat;
            ActualInsulin = actInsulin;
            ActualCarbs = actCarbs;
            EffectType = effectType;
            EffectLabel = effectLabel;
            Effect = effect;
        }

        /// <summary>
        /// Copies every stored property, including FastActingInsulin. CalcInput and CalcOutput are
        /// class instances, so the copy shares those objects with the source, and changing a public
        /// field of CalcInput through one action is visible through the other.
        /// </summary>
        public RecommendationAction(RecommendationAction other)
        {
            // A null source does not throw. It yields an action with Id 0, and every other
            // property keeps its default, which is null for all of them.
            if (other == null)
            {
                Id = 0;
                return;
            }

            Id = other.Id;
            TimeStamp = other.TimeStamp;
            RecommendationSettingsId = other.RecommendationSettingsId;
            RecType = other.RecType;
            RecTotalInject = other.RecTotalInject;
            RecBgInject = other.RecBgInject;
            RecCarbInject = other.RecCarbInject;
            RecCarbEat = other.RecCarbEat;
            ActualInsulin = other.ActualInsulin;
            ActualCarbs = other.ActualCarbs;
            EffectType = other.EffectType;
            EffectLabel = other.EffectLabel;
            Effect = other.Effect;
            LogbookEntryUUID = other.LogbookEntryUUID;
            CalcInput = other.CalcInput;
            CalcOutput = other.CalcOutput;
            FastActingInsulin = other.FastActingInsulin;
        }

        #endregion

        #region Properties

        public int Id { get; set; }
        public DateTimeWrapper TimeStamp { get; set; }
        public RecommendationType? RecType { get; set; }
        public string RecommendationSettingsId { get; set; }
        public double? RecTotalInject { get; set; }
        public double? RecBgInject { get; set; }
        public double? RecCarbInject { get; set; }
        public double? RecCarbEat { get; set; }
        public double? ActualInsulin { get; set; }
        public double? ActualCarbs { get; set; }
        public HeEventType? EffectType { get; set; }
        public string EffectLabel { get; set; }
        public int? Effect { get; set; }
        public string FastActingInsulin { get; set; }
        public string LogbookEntryUUID { get; set; }
        public BolusCalculatorAdviceInput CalcInput { get; set; }
        public BolusCalculatorAdviceOutput CalcOutput { get; set; }

        /// <summary>
        /// True when the recommended total insulin matches the insulin actually given, as decided
        /// by the EqualTo extension on the two nullable values. RecBgInject and RecCarbInject play
        /// no part in this check.
        /// </summary>
        public bool FollowedInjectRecommendation
        {
            get { return RecTotalInject.EqualTo(ActualInsulin); }
        }

        /// <summary>
        /// The carb counterpart: it compares the carbs actually eaten with the recommended amount
        /// to eat, again through EqualTo.
        /// </summary>
        public bool FollowedEatRecommendation
        {
            get { return ActualCarbs.EqualTo(RecCarbEat); }
        }

        #endregion

        /// <summary>
        ///     Was the Recommendation Canceled
        /// </summary>
        public bool WasRecommendationCanceled()
        {
            // Cancellation is stored in ActualCarbs, not in a separate flag. An action counts as
            // canceled when ActualCarbs equals UserCanceled under EqualTo.
            return ActualCarbs.EqualTo(UserCanceled);
        }

        /// <summary>
        ///     Describe Contents
        /// </summary>
        public int DescribeContents()
        {
            // Always returns 0 and reads no state.
            return 0;
        }

        #region Methods

        public override int GetHashCode()
        {
            // Folds each of the seventeen stored properties into the result in a fixed order,
            // multiplying by 31 at each step and starting from 1, and a null property adds 0. For
            // example, with ActualCarbs null the first step gives 31*1+0 = 31, and the next step
            // multiplies 31 by 31 before adding the ActualInsulin hash. The property set is the
            // same one Equals compares, so a property added to one list must be added to the
            // other.
            const int prime = 31;
            var result = 1;
            // The cast after the null test hashes the held double value itself.
            result = prime*result + (ActualCarbs == null ? 0 : ((double) ActualCarbs).GetHashCode());
            result = prime*result + (ActualInsulin == null ? 0 : ((double) ActualInsulin).GetHashCode());
            result = prime*result + (CalcInput?.GetHashCode() ?? 0);
            result = prime*result + (CalcOutput?.GetHashCode() ?? 0);
            result = prime*result + (Effect == null ? 0 : Effect.GetHashCode());
            result = prime*result + (EffectLabel?.GetHashCode() ?? 0);
            result = prime*result + (EffectType == null ? 0 : ((HeEventType) EffectType).GetHashCode());
            // Id is an int and enters the sum directly, without a hash call.
            result = prime*result + Id;
            result = prime*result + (LogbookEntryUUID?.GetHashCode() ?? 0);
            result = prime*result + (FastActingInsulin?.GetHashCode() ?? 0);
            result = prime*result + (RecBgInject == null ? 0 : ((double) RecBgInject).GetHashCode());
            result = prime*result + (RecCarbEat == null ? 0 : ((double) RecCarbEat).GetHashCode());
            result = prime*result + (RecCarbInject == null ? 0 : ((double) RecCarbInject).GetHashCode());
            result = prime*result + (RecommendationSettingsId?.GetHashCode() ?? 0);
            result = prime*result + (RecTotalInject == null ? 0 : ((double) RecTotalInject).GetHashCode());
            result = prime*result + (RecType == null ? 0 : ((RecommendationType) RecType).GetHashCode());
            result = prime*result + (TimeStamp?.GetHashCode() ?? 0);
            return result;
        }

        /// <summary>
        /// Checks identity first, then null, then exact runtime type. Because the class is sealed,
        /// the type test rejects only objects of other classes. Properties are then compared one at
        /// a time, and the first mismatch returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            var other = (RecommendationAction) obj;
            // Every nullable or reference property below follows the same pattern. Null on this
            // side requires null on the other side. Otherwise the value's own Equals decides, and
            // for a double? that compares the held values and is false when the other side is
            // null.
            if (ActualCarbs == null)
            {
                if (other.ActualCarbs != null)
                {
                    return false;
                }
            }
            else if (!ActualCarbs.Equals(other.ActualCarbs))
            {
                return false;
            }
            if (ActualInsulin == null)
            {
                if (other.ActualInsulin != null)
                {
                    return false;
                }
            }
            else if (!ActualInsulin.Equals(other.ActualInsulin))
            {
                return false;
            }
            // CalcInput.Equals binds here to the typed overload of BolusCalculatorAdviceInput,
            // which compares its fields one by one.
            if (CalcInput == null)
            {
                if (other.CalcInput != null)
                {
                    return false;
                }
            }
            else if (!CalcInput.Equals(other.CalcInput))
            {
                return false;
            }
            if (CalcOutput == null)
            {
                if (other.CalcOutput != null)
                {
                    return false;
                }
            }
            else if (!CalcOutput.Equals(other.CalcOutput))
            {
                return false;
            }
            if (Effect == null)
            {
                if (other.Effect != null)
                {
                    return false;
                }
            }
            else if (!Effect.Equals(other.Effect))
            {
                return false;
            }
            // String Equals is ordinal and case-sensitive, so labels that differ only in case
            // count as different.
            if (EffectLabel == null)
            {
                if (other.EffectLabel != null)
                {
                    return false;
                }
            }
            else if (!EffectLabel.Equals(other.EffectLabel))
            {
                return false;
            }
            // Nullable enums compare with the lifted != operator. It treats two nulls as equal and
            // a null against a value as different, so no separate null branch is needed.
            if (EffectType != other.EffectType)
            {
                return false;
            }
            // Id is compared as a plain int.
            if (Id != other.Id)
            {
                return false;
            }
            if (LogbookEntryUUID == null)
            {
                if (other.LogbookEntryUUID != null)
                {
                    return false;
                }
            }
            else if (!LogbookEntryUUID.Equals(other.LogbookEntryUUID))
            {
                return false;
            }
            if (FastActingInsulin == null)
            {
                if (other.FastActingInsulin != null)
                {
                    return false;
                }
            }
            else if (!FastActingInsulin.Equals(other.FastActingInsulin))
            {
                return false;
            }
            if (RecBgInject == null)
            {
                if (other.RecBgInject != null)
                {
                    return false;
                }
            }
            else if (!RecBgInject.Equals(other.RecBgInject))
            {
                return false;
            }
            if (RecCarbEat == null)
            {
                if (other.RecCarbEat != null)
                {
                    return false;
                }
            }
            else if (!RecCarbEat.Equals(other.RecCarbEat))
            {
                return false;
            }
            if (RecCarbInject == null)
            {
                if (other.RecCarbInject != null)
                {
                    return false;
                }
            }
            else if (!RecCarbInject.Equals(other.RecCarbInject))
            {
                return false;
            }
            if (RecommendationSettingsId == null)
            {
                if (other.RecommendationSettingsId != null)
                {
                    return false;
                }
            }
            else if (!RecommendationSettingsId.Equals(other.RecommendationSettingsId))
            {
                return false;
            }
            if (RecTotalInject == null)
            {
                if (other.RecTotalInject != null)
                {
                    return false;
                }
            }
            else if (!RecTotalInject.Equals(other.RecTotalInject))
            {
                return false;
            }
            // Uses the same lifted comparison as EffectType, so two null types are equal.
            if (RecType != other.RecType)
            {
                return false;
            }
            // Equality of time stamps is left to the Equals of DateTimeWrapper.
            if (TimeStamp == null)
            {
                if (other.TimeStamp != null)
                {
                    return false;
                }
            }
            else if (!TimeStamp.Equals(other.TimeStamp))
            {
                return false;
            }
            // Reached only when all seventeen properties have matched.
            return true;
        }

        #endregion
    }
}
