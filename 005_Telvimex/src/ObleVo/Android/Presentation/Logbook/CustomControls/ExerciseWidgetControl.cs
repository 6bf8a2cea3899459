/*
 * Shows an entry's exercise as text from the shared display helper, next to an exercise icon that
 * either constructor loads once. An empty display string counts as no exercise and leads to the
 * empty widget with the same icon.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Presentation.Logbook.CustomControls
{
    public class ExerciseWidgetControl : LogbookEntryWidget
    {
        readonly Drawable _iconDrawable;

        public ExerciseWidgetControl(Context context, bool firstField, LogBookRowDetailView container) : base(context, firstField, container)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.logbook_selector_exercise, res);
        }

        public ExerciseWidgetControl(Context context, TableRow row) : base(context, row)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.logbook_selector_exercise, res);
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            var text = LogBookEntryDisplayHelper.GetExerciseDisplay(entry.Data.Exercise);
            // Emptiness is judged on the formatted text, not on the raw exercise data. Anything
            // the helper formats to an empty string is treated as absent.
            if (text.Equals(string.Empty))
            {
                RenderEmptyWidget(_iconDrawable);
                return;
            }

            UpdateControls(text, _iconDrawable);
        }
    }
}
