/*
 * Shows a logbook entry's medications as one line of text next to the medication icon, or the base
 * class's empty state when the list has no items. The text comes from
 * LogBookEntryDisplayHelper.GetMedicationsDisplay, and GetDisplayString exposes it statically so
 * other code can build the same text without a widget.
 */
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook.CustomControls
{
    public class
        MedicationWidgetControl : LogbookEntryWidget
    {
        public MedicationWidgetControl(Context context, bool firstField, LogBookRowDetailView container)
            : base(context, firstField, container)
        {
            // The icon is loaded once and used by both the filled and the empty render paths.
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.icn_overview_medication, res);
        }

        public MedicationWidgetControl(Context context, TableRow row)
            : base(context, row)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.icn_overview_medication, res);
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            Render(entry.Data.Medications);
        }

        /// <summary>
        /// This overload lets callers render a medication list that is not wrapped in a logbook
        /// entry; an empty sequence falls back to the empty widget.
        /// </summary>
        public virtual void Render(IEnumerable<Medication> meds)
        {
            if (meds.Any())
            {
                RenderMedication(meds);
            }
            else
            {
                RenderEmptyWidget(_iconDrawable);
            }
        }

        void RenderMedication(IEnumerable<Medication> meds)
        {
            string displayString = GetDisplayString(meds);
            UpdateControls(displayString, _iconDrawable);
        }

        /// <summary>
        /// Static so the same text can be produced without a widget instance.
        /// </summary>
        public static string GetDisplayString(IEnumerable<Medication> meds)
        {
            return LogBookEntryDisplayHelper.GetMedicationsDisplay(meds);
        }

        private readonly Drawable _iconDrawable;
    }

}
