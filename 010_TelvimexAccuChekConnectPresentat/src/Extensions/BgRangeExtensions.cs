namespace Telvimex.AccuChekConnect.Presentation.Extensions
{
    using System.Drawing;
    using Core.DomainModel;

    /// <summary>
    /// The colours a blood glucose range is shown in.
    /// </summary>
    public static class BgRangeExtensions
    {
        /// <summary>
        /// The target bar's colour for the range; a value with no range takes the main text colour.
        /// </summary>
        public static Color ToRangeColor(this BgRange range)
        {
            switch (range)
            {
                case BgRange.Hypo:
                    return AppColors.TargetBarRed;
                case BgRange.Low:
                    return AppColors.TargetBarYellow;
                case BgRange.InRange:
                    return AppColors.GreenHighlightColor;
                case BgRange.High:
                    return AppColors.TargetBarBlue;
                default:
                    return AppColors.MainTextColor;
            }
        }

        /// <summary>
        /// A graph dot's colour; the high and hypo dots take the trend graph's own colours.
        /// </summary>
        public static Color ToGraphDotColor(this BgRange range)
        {
            switch (range)
            {
                case BgRange.Hypo:
                    return AppColors.TrendGraphHypoDot;
                case BgRange.High:
                    return AppColors.TrendGraphHighDot;
                default:
                    return range.ToRangeColor();
            }
        }

        /// <summary>
        /// The text written on a dot of the range's colour: white on a coloured dot, the main text
        /// colour where there is no range.
        /// </summary>
        public static Color ToDotTextColor(this BgRange range)
        {
            return range == BgRange.None ? AppColors.HomeScreenMainTextColor : Color.White;
        }
    }
}
