/*
 * Builds a localized sentence from an effect amount and the event titles, choosing the one-, two-
 * or three-or-more-item format, and returns an empty string when there is no amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public static class ImpactEffectStringBuilder
    {
        public static string Build(int? effectAmount, IEnumerable<string> titles)
        {
            if (!effectAmount.HasValue)
                return string.Empty;

            if (titles.Count() == 1)
                return string.Format(AppResources.RecGraphImpactEffects, effectAmount.Value, titles.First());

            if (titles.Count() == 2)
                return string.Format(AppResources.RecGraphImpactEffects_TwoItems, effectAmount.Value, titles.ElementAt(0), titles.ElementAt(1));

            // For titles A, B and C, A and B are joined with the item separator as the first part
            // and C is passed separately as the last item.
            var firstItems = string.Join(AppResources.RecGraphImpactEffects_ItemSeparator,  titles.Take(titles.Count() - 1));

            var lastItem = titles.Last();

            return string.Format(AppResources.RecGraphImpactEffects_ThreeOrMoreItems, effectAmount.Value, firstItems, lastItem);
        }
    }
}
