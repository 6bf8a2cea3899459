using System;
using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Time block for display inside <see cref="TimeBlockSettingsPresenter"/>.
    /// </summary>
    public class TimeBlock : IComparable<TimeBlock> 
    {
        #region propreties

        /// <summary>
        /// The starting block id
        /// </summary>
        public const int StartingBlockId = 1;

        /// <summary>
        /// The maximum allowed time blocks
        /// </summary>
        public const int MaxTimeBlocks = 8;

        #endregion properties

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeBlock" /> class.
        /// </summary>
        public TimeBlock()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeBlock" /> class.
        /// </summary>
        public TimeBlock(Core.Time desiredTime)
        {
            DesiredTime = desiredTime;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeBlock"/> class.
        /// </summary>
        public TimeBlock(
            Core.Time desiredTime,
            Bg lower,
            Bg upper,
            decimal carbRatioInsulin,
            Carb carbRatioCarb,
            decimal insulinSensitivityInsulin,
            Bg insulinSensitivityBg)
        {
            DesiredTime = desiredTime;
            // TargetRange takes the upper bound first, which is the reverse of this constructor's
            // lower-then-upper parameters.
            TargetRange = new TargetRange(upper, lower);
            CarbRatioInsulin = carbRatioInsulin;
            CarbRatioCarb = carbRatioCarb;
            InsulinSensitivityInsulin = insulinSensitivityInsulin;
            InsulinSensitivityBg = insulinSensitivityBg;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeBlock"/> class as a copy of the
        /// settings in the specified <paramref name="tb"/> instance.
        /// </summary>
        public TimeBlock(TimeBlock tb)
        {
            // DesiredTime is rebuilt from hours and minutes, and a source with a null DesiredTime
            // throws here.
            DesiredTime = new Core.Time(tb.DesiredTime.Hours, tb.DesiredTime.Minutes);

            // TargetRange is shared with the source block, while the Carb and Bg values are
            // copied.
            TargetRange = tb.TargetRange;
            CarbRatioInsulin = tb.CarbRatioInsulin;
            CarbRatioCarb = tb.CarbRatioCarb.Maybe(cr => new Carb(cr));

            InsulinSensitivityInsulin = tb.InsulinSensitivityInsulin;
            InsulinSensitivityBg = tb.InsulinSensitivityBg.Maybe(sens => new Bg(sens));
        }

        #endregion constructors

        #region public properties

        /// <summary>
        /// Gets or sets the row id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the desired time the user wishes to change settings
        /// </summary>
        public Core.Time DesiredTime { get; set; }

        /// <summary>
        /// Gets or sets the target range
        /// </summary>
        public TargetRange TargetRange { get; set; }

        /// <summary>
        /// Gets or sets the insulin in the carb ratio
        /// </summary>
        public decimal CarbRatioInsulin { get; set; }

        /// <summary>
        /// Gets or sets the carb in the carb ratio
        /// </summary>
        [JsonConverter(typeof(CarbJsonConverter))]
        public Carb CarbRatioCarb { get; set; }

        /// <summary>
        /// Gets or sets the insulin sensitivity insulin
        /// </summary>
        public decimal InsulinSensitivityInsulin { get; set; }

        /// <summary>
        /// Gets or sets the insulin sensitivity BG
        /// </summary>
        [JsonConverter(typeof(BgJsonConverter))]
        public Bg InsulinSensitivityBg { get; set; }

        #endregion public properties

        #region IComparable implementation

        /// <summary>
        /// Compares two <see cref="TimeBlock" />
        /// </summary>
        /// <param name="another">time block to compare</param>
        /// <returns>less than 0 if this time block preceeds "another", 0 if both are equal, or greater than 0 if "another" preceeds this time block</returns>
        public virtual int CompareTo(TimeBlock another)
        {
            // The result is the difference in minutes: 08:00 against 06:30 gives 480 - 390 = 90.
            // Both times must be non-null.
            return DesiredTime.TotalMinutes() - another.DesiredTime.TotalMinutes();
        }

        protected bool Equals(TimeBlock other)
        {
            // Id is part of equality, so two blocks with identical settings but different row ids
            // differ.
            return Id == other.Id && Equals(DesiredTime, other.DesiredTime) && Equals(TargetRange, other.TargetRange) && CarbRatioInsulin.EqualTo(other.CarbRatioInsulin) && Equals(CarbRatioCarb, other.CarbRatioCarb) && Equals(InsulinSensitivityBg, other.InsulinSensitivityBg) && InsulinSensitivityInsulin.EqualTo(other.InsulinSensitivityInsulin);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The fields match those used in Equals, which keeps equal blocks hashing alike.
                var hashCode = Id;
                hashCode = (hashCode * 397) ^ (DesiredTime != null ? DesiredTime.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TargetRange != null ? TargetRange.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ CarbRatioInsulin.GetHashCode();
                hashCode = (hashCode * 397) ^ (CarbRatioCarb != null ? CarbRatioCarb.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InsulinSensitivityBg != null ? InsulinSensitivityBg.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ InsulinSensitivityInsulin.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Gets whether this instance is equals the object in the specified parameter.
        /// </summary>
        /// <param name="obj">Other instance to compare.</param>
        /// <returns>True if equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime types must match, so subclasses never compare equal to a plain
            // TimeBlock.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TimeBlock)obj);
        }

        #endregion IComparable
    }
}
