/*
 * Shows an entry's energy level as a fixed localized label, with an icon chosen from the entry's
 * energy level type. When the type is None, the widget is hidden instead of going through the
 * shared empty rendering with an icon.
 */
using System;
using System.Text;
using Android.Content;
using Android.Widget;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Android.Graphics.Drawables;
using Telvimex.ObleVo.Android;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Presentation.Logbook.CustomControls
{
    public class EnergyLevelWidgetControl : LogbookEntryWidget
    {
        public EnergyLevelWidgetControl(Context context, bool firstField, LogBookRowDetailView container)
            : base(context, firstField, container)
        {
        }

        public EnergyLevelWidgetControl(Context context, TableRow row)
            : base(context, row)
        {
        }

        public override void Render(LogBookEntryViewModel entry)
        {
            if (entry.Data.EnergyLevelType == EnergyLevelType.None)
            {
                RenderEmptyWidget();
                return;
            }
            RenderEnergy(entry);
        }

        /// <summary>
        /// The icon depends on the level type, so there is no icon to show when the type is None.
        /// The widget is therefore hidden.
        /// </summary>
        private void RenderEmptyWidget()
        {
            HideWidget();
        }

        private void RenderEnergy(LogBookEntryViewModel entry)
        {
            // The label text is the same for every level, and only the icon changes with the type.
            UpdateControls(AppResources.LogbookDetailsEnergy, ResourcesHelper.GetDrawable(EnergyLevelToIconConverter.Convert(entry.Data.EnergyLevelType), res));
        }
    }
}
