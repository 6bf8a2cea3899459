using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.Main;

namespace Telvimex.AccuChekConnect.Android.Presentation.Main
{
    /// <summary>
    /// The seven-day statistics bar: one segment per blood-glucose range, as wide as the share of
    /// the readings in that range and labelled with its percentage.
    /// </summary>
    public class TargetBar : BindableLinearLayout
    {
        private static readonly BgRange[] RangeOrder = { BgRange.Hypo, BgRange.Low, BgRange.InRange, BgRange.High };

        protected TargetBar(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public TargetBar(Context context)
            : base(context)
        {
            Orientation = Orientation.Horizontal;
        }

        public TargetBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = Orientation.Horizontal;
        }

        public void SetData(RecentEntriesStatsViewModel viewModel)
        {
            Bindings.Clear();
            Bindings.OneWayBind(viewModel, vm => vm.Ranges, ShowRanges);
        }

        void ShowRanges(IDictionary<BgRange, RecentEntriesStatsViewModel.RangeStats> ranges)
        {
            RemoveAllViews();
            if (ranges == null)
            {
                return;
            }

            foreach (var stats in RangeOrder.Where(ranges.ContainsKey).Select(range => ranges[range]).Where(stats => stats.Percentage > 0))
            {
                var segment = new TextView(Context) { Text = stats.Label };
                var colorId = BgRangeDisplayHelper.TranslateBgRangeToColor(stats.Range);
                if (colorId != 0)
                {
                    segment.SetTextColor(Context.Resources.GetColor(colorId));
                }

                AddView(segment, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, (float)stats.Percentage));
            }
        }
    }
}
