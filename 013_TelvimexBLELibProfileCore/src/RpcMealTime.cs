/*
 * One meal time record: a sequence number paired with a meal time id; the parameterless
 * constructor leaves both at their defaults.
 */
namespace Telvimex.BLELib.Profile.Core
{

    public class RpcMealTime: IData
    {
        public int SequenceNumber { get; set; }
        public RpcMealTimeId MealTimeId { get; set; }
        public RpcMealTime() {}

        public RpcMealTime(int sequenceNumber, RpcMealTimeId mealTime)
        {
            this.SequenceNumber = sequenceNumber;
            this.MealTimeId = mealTime;
        }
    }
}
