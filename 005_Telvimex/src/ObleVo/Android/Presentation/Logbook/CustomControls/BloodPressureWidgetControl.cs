/*
 * Renders a logbook entry's blood pressure in a row detail view or table row. The systolic and
 * diastolic readings are each converted for display, joined with a slash, and followed by a
 * smaller unit label taken from the user's display units. Both constructors call one initializer,
 * which loads the icon and builds the converter from the user settings. That same settings object
 * also supplies the unit. Entries without a blood pressure value get the empty widget with the
 * same icon.
 */
using System;
using System.Text;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Java.Lang;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Presentation.Logbook.CustomControls
{
    public class BloodPressureWidgetControl : LogbookEntryWidget
    {
        Drawable _iconDrawable;
        BloodPressureConverter _converter;
        /// <summary>
        /// The user settings, held through their display-units interface. The unit label is read
        /// from them each time a display string is built.
        /// </summary>
        IDisplayUnits _displayUnits;

        public BloodPressureWidgetControl(Context context, bool firstField, LogBookRowDetailView container, IUserSettings userSettings) : base(context, firstField, container)
        {
            Initialize(userSettings);
        }

        public BloodPressureWidgetControl(Context context, TableRow row, IUserSettings userSettings) : base(context, row)
        {
            Initialize(userSettings);
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            if (!entry.Data.BloodPressure.HasValue)
            {
                RenderEmptyWidget(_iconDrawable);
            }
            else
            {
                RenderWidget(entry);
            }
        }

        /// <summary>
        /// Assumes the entry has a blood pressure value, which Render checks before calling here.
        /// If the converter returns "120" and "80", the text before the unit is "120 / 80".
        /// </summary>
        public SpannableString GetDisplayString(LogBookEntryViewModel entry)
        {
            string systoleValue = _converter.ConvertToDisplay(entry.Data.BloodPressure.Systolic);
            string diastoleValue = _converter.ConvertToDisplay(entry.Data.BloodPressure.Diastolic);
            string output = systoleValue + " / " + diastoleValue;

            return AppendAndScaleDownUnitString(output, BloodPressureUnitToStringConverter.Convert(_displayUnits.BloodPressureUnit));
        }

        /// <summary>
        /// Virtual so that a derived widget can change how a present value is drawn, while Render
        /// still makes the empty check.
        /// </summary>
        protected internal virtual void RenderWidget(LogBookEntryViewModel entry)
        {
            SpannableString text = GetDisplayString(entry);
            UpdateControls(text, _iconDrawable);
        }

        void Initialize(IUserSettings userSettings)
        {
            // The icon is loaded once per widget and reused for both the filled and the empty
            // state.
            _iconDrawable = ResourcesHelper.GetDrawable(Resource.Drawable.blue_icon_article_Blood_pressure, res);
            _converter = new BloodPressureConverter(userSettings);
            _displayUnits = userSettings;
        }
    }
}
