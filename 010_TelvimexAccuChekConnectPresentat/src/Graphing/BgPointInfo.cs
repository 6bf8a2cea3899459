/*
 * Describes one blood glucose point for drawing: its position, the range the view model assigns, a
 * dot or Hi/Lo indicator, and the color derived from these.
 */
using System.Drawing;
using JetBrains.Annotations;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.Extensions;

namespace Telvimex.AccuChekConnect.Presentation.Graphing
{
    public class BgPointInfo
    {
        public BgPointInfo(
            float x, 
            float y, 
            LogBookEntry entry, 
            IGraphViewModel viewModel)
        {
            this.X = x;
            this.Y = y;
            this.Range = viewModel.GetRange(entry);
            this.Indicator = DetermineIndicatorType(entry, viewModel.MaxDisplayBg);

            // Dots take their color from the range, Hi uses the high color and Lo uses the hypo
            // color.
            if (this.Indicator == IndicatorType.Dot)
            {
                this.PointColor = this.Range.ToGraphDotColor();
            }
            else
            {
                this.PointColor = this.Indicator == IndicatorType.Hi ? AppColors.TrendGraphHighDot : AppColors.TrendGraphHypoDot;
            }
        }

        [UsedImplicitly]
        public float X { get; }

        [UsedImplicitly]
        public float Y { get; }

        public BgRange Range { get; }

        public IndicatorType Indicator { get; }

        public Color PointColor { get; }

        public bool IsIndicatorType(IndicatorType indicatorType)
        {
            return indicatorType == this.Indicator;
        }

        private IndicatorType DetermineIndicatorType(
            LogBookEntry entry, 
            Bg maxDispayBg)
        {
            // An entry that is not from a meter, or a meter reading without a Hi/Lo flag, counts
            // as Hi only when it is above the view model's maximum display value (300 mg/dL in
            // GraphViewModelBase). FromMeter is tested first, so MeterReading is never read for
            // non-meter entries.
            if (!entry.FromMeter || !entry.MeterReading.HasHiOrLoFlag)
            {
                return entry.BgValue.DomainValue.ValueInMgdl() > maxDispayBg.ValueInMgdl() ? IndicatorType.Hi : IndicatorType.Dot;
            }

            // A flagged reading is Hi when the HI flag is set and Lo otherwise.
            return entry.MeterReading.MeterFlagHI ? IndicatorType.Hi : IndicatorType.Lo;
        }
    }
}
