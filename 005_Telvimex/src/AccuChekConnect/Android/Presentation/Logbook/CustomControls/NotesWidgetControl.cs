/*
 * Shows a logbook entry's notes as one line of text next to the notes icon, or the base class's
 * empty state when there are no notes. The text comes from NotesHelper.GetNotesDisplayString, and
 * GetDisplayString exposes it statically for other callers.
 */
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Presentation;
using Android.Runtime;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook.CustomControls
{
    public class
        NotesWidgetControl : LogbookEntryWidget
    {
        public NotesWidgetControl(Context context, bool firstField, LogBookRowDetailView container)
            : base(context, firstField, container)
        {
            // The icon is loaded once and used by both the filled and the empty render paths.
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.icn_overview_notes, res);
        }

        public NotesWidgetControl(Context context, TableRow row)
            : base(context, row)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.icn_overview_notes, res);
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            Render(entry.Data.Notes);
        }

        /// <summary>
        /// This overload lets callers render a notes sequence that is not wrapped in a logbook
        /// entry; an empty sequence falls back to the empty widget.
        /// </summary>
        public virtual void Render(IEnumerable<Note> notes)
        {
            if (notes.Any())
            {
                RenderNotes(notes);
            }
            else
            {
                RenderEmptyWidget(_iconDrawable);
            }
        }

        void RenderNotes(IEnumerable<Note> notes)
        {
            string displayString = GetDisplayString(notes);
            UpdateControls(displayString, _iconDrawable);
        }

        /// <summary>
        /// Static so the same text can be produced without a widget instance.
        /// </summary>
        public static string GetDisplayString(IEnumerable<Note> notes)
        {
            return NotesHelper.GetNotesDisplayString(notes);
        }

        private readonly Drawable _iconDrawable;
    }

}
