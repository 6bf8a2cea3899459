/*
 * Turns per-range blood glucose percentage stats into whole-pixel segment widths, colours and
 * corner radii for a horizontal bar. Widths are worked out smallest share first, so any space
 * given to tiny segments comes out of the larger ones. The segments are then reordered Low,
 * InRange, High, None for drawing, and only the two end segments get rounded corners.
 */
namespace Telvimex.AccuChekConnect.Presentation.Main
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using Core.DomainModel;
    using Extensions;

    public static class TargetBarSegmentPlotter
    {
        private static readonly BgRangeComparer _comparer = new BgRangeComparer();

        public static IList<SegmentInfo> CalculateSegments(this IEnumerable<RecentEntriesStatsViewModel.RangeStats> stats, float totalWidth, float minimumSegmentWidth, float cornerRadius)
        {
            // Rounding up keeps the minimum a whole width, like the floored widths.
            minimumSegmentWidth = (float)System.Math.Ceiling(minimumSegmentWidth);
            // Stats with a zero percentage are dropped and take no width. The Select below changes
            // totalWidth as it runs; the later OrderBy buffers every result, so the closure runs
            // once per stat in ascending percentage order.
            var sortedSegments = stats
                .Where(stat => stat.Percentage > 0)
                .OrderBy(stat => stat.Percentage) // need to use this so rounding can donate to large segments
                .Select(stat =>
                {
                    var width = (float)System.Math.Floor(totalWidth * (float)stat.Percentage);
                    if (width < minimumSegmentWidth)
                    {
                        // Example: totalWidth 300, minimum 10, with Low 0.02, High 0.28 and
                        // InRange 0.7. Low floors to 6, is raised to 10 and cuts totalWidth to
                        // 296. High then gets floor(82.88) = 82 and InRange gets floor(207.2) =
                        // 207.
                        var deficit = minimumSegmentWidth - width;
                        width = minimumSegmentWidth;
                        totalWidth -= deficit;
                    }

                    return new SegmentInfo(width, stat.Range.ToRangeColor(), stat.Label, stat.Range);
                })
                .OrderBy(segment => segment.Range, _comparer)
                .ToList();

            // A single segment is both first and last and gets all four corners; an empty input
            // yields an empty list.
            for (var ndx = 0; ndx < sortedSegments.Count; ndx++)
            {
                sortedSegments[ndx].Radius = GetRadius(cornerRadius, 
                    isFirstSegment: ndx == 0, 
                    isLastSegment: ndx == sortedSegments.Count - 1);
            }

            return sortedSegments;
        }

        private static Radius GetRadius(float radius, bool isFirstSegment, bool isLastSegment)
        {
            // Left corners belong to the first segment and right corners to the last; middle
            // segments get 0 everywhere.
            var topLeft = isFirstSegment ? radius : 0;
            var bottomLeft = isFirstSegment ? radius : 0;
            var topRight = isLastSegment ? radius : 0;
            var bottomRight = isLastSegment ? radius : 0;

            return new Radius(topLeft, topRight, bottomRight, bottomLeft);
        }

        private class BgRangeComparer : IComparer<BgRange>
        {
            public int Compare(BgRange x, BgRange y)
            {
                return GetRangeIndex(x).CompareTo(GetRangeIndex(y));
            }

            private int GetRangeIndex(BgRange range)
            {
                switch (range)
                {
                    case BgRange.Low:
                        return 0;
                    case BgRange.InRange:
                        return 1;
                    case BgRange.High:
                        return 2;
                    case BgRange.None:
                        return 3;
                    default:
                        return -1;
                }
            }
        }

        public class Radius
        {
            public float TopLeft { get; }
            public float TopRight { get; }
            public float BottomRight { get; }
            public float BottomLeft { get; }

            public Radius(float topLeft, float topRight, float bottomRight, float bottomLeft)
            {
                TopLeft = topLeft;
                TopRight = topRight;
                BottomRight = bottomRight;
                BottomLeft = bottomLeft;
            }
        }

        public class SegmentInfo
        {
            public Color Color { get; }
            public float Width { get; set; }
            public string Label { get; }
            public BgRange Range { get; }
            public Radius Radius { get; set; }
            /// <summary>
            /// Both flags are derived from the radius, so with a cornerRadius of 0 they read false
            /// even for the end segments; CalculateSegments assigns Radius after construction.
            /// </summary>
            public bool IsFirst => Radius.TopLeft > 0;
            public bool IsLast => Radius.TopRight > 0;

            public SegmentInfo(float width, Color fillColor, string label, BgRange range)
            {
                Width = width;
                Color = fillColor;
                Label = label;
                Range = range;
            }
        }
    }
}
