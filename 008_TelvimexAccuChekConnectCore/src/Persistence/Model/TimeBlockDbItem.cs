/*
 * One block of bolus parameters that begins at the integer StartTime. The target range bounds, the
 * carb ratio and the insulin sensitivity values are all nullable, so a block may leave any of them
 * unset.
 */
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class TimeBlockDbItem : IDbItem 
    {
        /// <summary>
        /// Auto generated number used as database table index 
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int StartTime { get; set; }

        public double? TargetRangeLower { get; set; }

        public double? TargetRangeUpper { get; set; }

        public double? CarbRatioBaseValue { get; set; }

        public double? CarbRatioUnits { get; set; }

        public double? InsulinSensitivityBaseValue { get; set; }

        public double? InsulinSensitivityUnits { get; set; }
    }
}
