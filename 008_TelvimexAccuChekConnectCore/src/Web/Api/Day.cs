/*
 * Holds one day's measurements as four MeasurementPair values, one each for breakfast, lunch,
 * dinner and bedtime. The fields are readonly and set only by the constructor, so a Day does not
 * change after it is built. Each getter returns the stored reference, which is null if null was
 * passed in.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public class Day
    {
        private readonly MeasurementPair breakfast;
        private readonly MeasurementPair lunch;
        private readonly MeasurementPair dinner;
        private readonly MeasurementPair bedtime;

        public Day(MeasurementPair breakfast, MeasurementPair lunch, MeasurementPair dinner, MeasurementPair bedtime)
        {
            this.breakfast = breakfast;
            this.lunch = lunch;
            this.dinner = dinner;
            this.bedtime = bedtime;
        }

        public virtual MeasurementPair GetBreakfast()
        {
            return this.breakfast;
        }

        public virtual MeasurementPair GetLunch()
        {
            return this.lunch;
        }

        public virtual MeasurementPair GetDinner()
        {
            return this.dinner;
        }

        public virtual MeasurementPair GetBedtime()
        {
            return this.bedtime;
        }
    }
}
