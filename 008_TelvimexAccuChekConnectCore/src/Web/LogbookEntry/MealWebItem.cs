/*
 * Describes a meal in one of two forms: a size category, or a single amount of carbs or calories.
 * Its id comes from the entry uuid through UUIDGenerator.GenerateMealUUID. The two constructors
 * fill separate fields, so callers must check GetmType or GetMealSize to tell which form an
 * instance holds.
 */
namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class MealWebItem
    {
        private readonly EMealSize mMealSize;
            private readonly decimal mCarbs;
            private readonly decimal mCalories;
            private readonly EMealMeasureType mType;

            /// <summary>
            /// Uses the same closed-set pattern as the entry's types. ToString wraps the value, so
            /// Small prints "[EMealSize] cdf.resq.state.meal.small".
            /// </summary>
            public sealed class EMealSize
            {
                public readonly static EMealSize None = new EMealSize("cdf.resq.state.meal.none");
                public readonly static EMealSize Small = new EMealSize("cdf.resq.state.meal.small");
                public readonly static EMealSize Medium = new EMealSize("cdf.resq.state.meal.medium");
                public readonly static EMealSize Large = new EMealSize("cdf.resq.state.meal.large");

                private readonly string value;

                public string Value()
                {
                    return value;
                }

                internal EMealSize(string v)
                {
                    value = v;
                }

                public override string ToString()
                {
                    return $"[EMealSize] {value}";
                }
            }

            public enum EMealMeasureType
            {
                NONE, CARBS, CALORIES
            }

            private string _uuid;

            public virtual MealWebItem.EMealSize GetMealSize()
            {
                return mMealSize;
            }

            public virtual decimal GetCarbs()
            {
                return mCarbs;
            }

            public virtual decimal GetCalories()
            {
                return mCalories;
            }

            /// <summary>
            /// Leaves mType at NONE, the enum's default, and both amounts at zero.
            /// </summary>
            public MealWebItem(MealWebItem.EMealSize mealSize)
            {
                mMealSize = mealSize;
            }


            /// <summary>
            /// Stores the value in the single field chosen by mType. For example, (CARBS, 45) gives
            /// carbs 45 and calories 0. NONE drops the value and leaves both at 0. The meal size
            /// stays null in every case.
            /// </summary>
            public MealWebItem(MealWebItem.EMealMeasureType mType, decimal value)
            {
                this.mType = mType;
                switch (mType)
                {
                    case MealWebItem.EMealMeasureType.CARBS:
                        mCarbs = value;
                        break;
                    case MealWebItem.EMealMeasureType.CALORIES:
                        mCalories = value;
                        break;
                    default:
                        break;
                }
            }

            public virtual MealWebItem.EMealMeasureType GetmType()
            {
                return mType;
            }

            public virtual string GetUuid()
            {
                return _uuid;
            }

            /// <summary>
            /// Rebuilds the id from the argument on each call. Calling it twice with "e1" still
            /// gives "e1_MEAL", not a doubled suffix.
            /// </summary>
            public virtual void SetUuid(string uuid)
            {
                this._uuid = UUIDGenerator.GenerateMealUUID(uuid);
            }
    }
}
