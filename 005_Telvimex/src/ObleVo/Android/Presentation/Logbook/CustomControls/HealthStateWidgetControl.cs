/*
 * Lists an entry's health events in a widget, one title per line, beside a health-state icon.
 * Rendering can start from a whole entry or directly from a sequence of events. An empty sequence
 * shows the empty widget with the icon. The text builder is static and needs no widget instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Presentation.Logbook.CustomControls
{
    public class HealthStateWidgetControl : LogbookEntryWidget
    {
        private readonly Drawable _iconDrawable;

        public HealthStateWidgetControl(Context context, bool firstField, LogBookRowDetailView container)
            : base(context, firstField, container)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.logbook_selector_healthstate, res);
        }

        public HealthStateWidgetControl(Context context, TableRow row) : base(context, row)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.logbook_selector_healthstate, res);
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            Render(entry.Data.HealthEvents);
        }

        /// <summary>
        /// Virtual overload that takes the events directly. The sequence is enumerated twice: once
        /// by Any and once while the text is built.
        /// </summary>
        public virtual void Render(IEnumerable<HealthEvent> healthStates)
        {
            if (healthStates.Any())
            {
                RenderHealthStates(healthStates);
            }
            else
            {
                RenderEmptyWidget(this._iconDrawable);
            }
        }

        private void RenderHealthStates(IEnumerable<HealthEvent> healthStates)
        {
            var text = GetDisplayString(healthStates);
            UpdateControls(text, _iconDrawable);
        }

        /// <summary>
        /// Puts line breaks only between titles, so "Cold" and "Fever" give "Cold\nFever" with no
        /// trailing break, and an empty sequence gives an empty string. A separator is added only
        /// once the text is non-empty, so an empty first title adds no blank line.
        /// </summary>
        public static string GetDisplayString(IEnumerable<HealthEvent> healthStates)
        {
            var text = string.Empty;
            foreach (var healthState in healthStates)
            {
                if (!text.Equals(string.Empty))
                {
                    text += "\n";
                }
                text += healthState.Title;
            }
            return text;
        }
    }
}
