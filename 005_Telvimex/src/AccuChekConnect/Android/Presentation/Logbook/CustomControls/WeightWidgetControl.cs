/*
 * Shows a logbook entry's weight in the user's weight unit next to the weight icon, or the empty
 * state when the entry has no weight. The value text comes from a WeightToStringConverter built
 * from the user settings, and the unit string is joined on with AppendAndScaleDownUnitString.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Widget;
using Java.Lang;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Weight;
using Android.Text;
using Android.Text.Style;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook.CustomControls
{
    public class WeightWidgetControl : LogbookEntryWidget
    {
        private readonly Drawable _iconDrawable;
        /// <summary>
        /// Built once per widget from the same settings object that _displayUnits holds, so the
        /// value and the unit label follow the same settings.
        /// </summary>
        private readonly WeightToStringConverter _converter;
        private readonly IDisplayUnits _displayUnits;

        public WeightWidgetControl(Context context, bool firstField, LogBookRowDetailView container,
            IUserSettings userSettings) : base(context, firstField, container)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.weighticon, res);
            _converter = new WeightToStringConverter(userSettings);
            _displayUnits = userSettings;
        }

        public WeightWidgetControl(Context context, TableRow row, IUserSettings userSettings) : base(context, row)
        {
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.weighticon, res);
            _converter = new WeightToStringConverter(userSettings);
            _displayUnits = userSettings;
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            // A null weight shows the empty state; any non-null weight goes on to formatting.
            if (entry.Data.Weight == null)
            {
                RenderEmptyWidget(_iconDrawable);
            }
            else
            {
                RenderWeight(entry);
            }
        }

        void RenderWeight(LogBookEntryViewModel entry)
        {
            SpannableString displayString = GetDisplayString(entry);
            UpdateControls(displayString, _iconDrawable);
        }

        /// <summary>
        /// Returns an empty spannable when the converter gives null. Otherwise it returns the value
        /// text followed by the unit string for the current WeightUnit.
        /// </summary>
        public SpannableString GetDisplayString(LogBookEntryViewModel entry)
        {
            string valueString = _converter.ConvertToString(entry.Data.Weight);
            var formattedString = new SpannableString(string.Empty);
            if (valueString != null)
            {
                formattedString = AppendAndScaleDownUnitString(valueString,
                    WeightUnitToStringConverter.Convert(_displayUnits.WeightUnit));
            }
            return formattedString;
        }
    }

}
