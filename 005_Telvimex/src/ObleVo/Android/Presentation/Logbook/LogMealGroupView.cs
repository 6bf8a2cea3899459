/*
 * Fills a grouped block of logbook rows. For each entry it takes the existing child row at the
 * same index and wires its click and long-click handlers. It then draws the blood glucose value,
 * the meal event label or time, a date for entries recorded in another time zone, up to two detail
 * fields and the verify controls. The filter decides the detail fields: All uses the user's first
 * two configured fields, or the advisor widget when the advisor is enabled; Advisor uses the
 * advisor widget; any other filter shows one field and hides the right slot. Each field is drawn
 * by creating a new widget for the row and calling its Render.
 */
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

using Telvimex.ObleVo.Android.Presentation.Logbook.CustomControls;
using Telvimex.ObleVo.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Autofac;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook.CustomControls;

namespace Telvimex.ObleVo.Android.Presentation.Logbook
{
    public class LogMealGroupView : FrameLayout
    {
        private LinearLayout _container;
        /// <summary>
        /// Decides the field order and whether the advisor is enabled. The attribute-set
        /// constructor resolves it from the app container, and the other constructor receives it as
        /// a parameter.
        /// </summary>
        private readonly IUserSettings _userSettings;

        /// <summary>
        /// Used when the view is inflated from XML. This constructor does not inflate the group
        /// layout itself.
        /// </summary>
        public LogMealGroupView(Context context, IAttributeSet attr)
            : base(context, attr)
        {
            _userSettings = AppContainer.Instance.Resolve<IUserSettings>();
        }

        public LogMealGroupView(Context context, IUserSettings userSettings)
            : base(context)
        {
            this._userSettings = userSettings; 
            // AddLogbookListEntries expects the container in this content to already hold one
            // LogBookRowDetailView for each entry.
            Inflate(context, Resource.Layout.LogMealGroupView, this);
        }

        /// <summary>
        /// Rows are reused by index and never created here, so the container must already have at
        /// least entries.Count children. The container is looked up on the first call and cached
        /// after that.
        /// </summary>
        public void AddLogbookListEntries(List<LogBookEntryViewModel> entries, LogBookFilterType filter)
        {
            if (this._container == null)
            {
                this._container = this.FindViewById<LinearLayout>(Resource.Id.LogMealGroupViewContainer);
            }

            for (var i = 0; i < entries.Count; i++)
            {
                var model = entries[i];
                // The cast fails if the child at i is another view type. If there are fewer
                // children than entries, view is null.
                var view = (LogBookRowDetailView)_container.GetChildAt(i);

                var rowDetailClickListener = ClickListener.New(view.LogbookRowDetailClick);
                view.SetOnClickListener(rowDetailClickListener);
                view.Initialize(model);

                // Long click is enabled only for entries without a recommendation action.
                // Otherwise it is cleared explicitly, so a reused row keeps no handler from an
                // earlier entry.
                if (model.Data.RecommendationAction == null)
                {
                    var logBookRowDetailViewLongClickListener = LongClickListener.New(view.LogBookRowDetailLongClick);
                    view.SetOnLongClickListener(logBookRowDetailViewLongClickListener);
                }
                else {
                    view.SetOnLongClickListener(null);
                }
                
                // Meter readings flagged HI or LO are drawn with the flag instead of a number.
                // Every other entry takes the same path, where having a DayId selects the test
                // rendering.
                if (model.Data.FromMeter)
                {
                    if (model.Data.MeterReading.MeterFlagHI || model.Data.MeterReading.MeterFlagLO)
                    {
                        view.RenderHiLoMeterReading(model.Data.MeterReading.MeterFlagHI, model.Data.MeterReading.MeterFlagLO);
                    }
                    else
                    {
                        if (model.Data.DayId.HasValue)
                            view.RenderTestBgValue();
                        else
                            view.RenderBgValue();
                    }
                }
                else
                {
                    if (model.Data.DayId.HasValue)
                        view.RenderTestBgValue();
                    else
                        view.RenderBgValue();
                }

                // Entries outside the logbook meal groups use their time as the event label and
                // have no separate timestamp. Grouped entries use the group's label and show the
                // time as a separate timestamp. In both cases a meter icon marks entries that came
                // from the meter.
                var bgEventGroup = model.Data.BgEventGroup;
                if (bgEventGroup == BgEventGroup.Other || bgEventGroup == BgEventGroup.Other || bgEventGroup == BgEventGroup.None)
                {
                    // not in logbook groups
                    if (model.Data.FromMeter)
                    {
                        view.SetMealEvent(LogBookEntryDisplayHelper.GetTimeDisplay(model.Data), Resource.Drawable.meter);
                    }
                    else
                    {
                        view.SetMealEvent(LogBookEntryDisplayHelper.GetTimeDisplay(model.Data));
                    }
                    DrawDate(model, view);
                    view.RemoveTimeStamp();
                }
                else
                {
                    var logbookEntryDisplayString = BgEventToLogBookItemTimeDisplayStringConverter.Convert(model.Data.BgEventValue);

                    view.SetMealEvent(logbookEntryDisplayString);
                    if (model.Data.FromMeter)
                    {
                        view.SetTimeStamp(LogBookEntryDisplayHelper.GetTimeDisplay(model.Data), Resource.Drawable.meter);
                    }
                    else
                    {
                        view.SetTimeStamp(LogBookEntryDisplayHelper.GetTimeDisplay(model.Data));
                    }
                    DrawDate(model, view);
                }

                // Both detail slots are made visible first. The filter branches below, or
                // RenderField itself, may hide one again.
                view.FindViewById(Resource.Id.logBookDetailLeft).Visibility = ViewStates.Visible;
                view.FindViewById(Resource.Id.logBookDetailRight).Visibility = ViewStates.Visible;

                if (filter == LogBookFilterType.All)
                {
                    // ElementAt(0) and ElementAt(1) require at least two configured fields in the
                    // user's field order.
                    var firstField = _userSettings.LogBookEntryFieldOrder.ElementAt(0);
                    var secondField = _userSettings.LogBookEntryFieldOrder.ElementAt(1);

                    if (!_userSettings.AdvisorEnabled)
                    {
                        RenderField(firstField, model, view, true);
                        RenderField(secondField, model, view, false);
                    }
                    else
                    {
                        // With the advisor enabled, an advisor widget is created for each slot,
                        // and firstField tells it which slot it fills.
                        RenderField(LogBookFilterType.Advisor, model, view, true);
                        RenderField(LogBookFilterType.Advisor, model, view, false);
                    }
                }
                else if (filter == LogBookFilterType.Advisor)
                {
                    RenderField(LogBookFilterType.Advisor, model, view, true);
                    RenderField(LogBookFilterType.Advisor, model, view, false);
                }
                else
                {
                    // Single-field filters draw into the left slot only.
                    RenderField(filter, model, view, true);
                    view.FindViewById(Resource.Id.logBookDetailRight).Visibility = ViewStates.Gone;
                }

                // These lookups search within the row, so each entry's access rights decide its
                // own views.
                var logbookRowAdvisorActionsView = view.FindViewById(Resource.Id.logbookRowAdvisorButtonsContainer);
                // Entries the user can verify show the advisor action buttons in place of the date
                // container, and other entries show the date container. The date buttons are
                // hidden in both cases.
                if (model.AccessRights.CanVerify(model.Data))
                {
                    view.FindViewById(Resource.Id.logBookDateContainer).Visibility = ViewStates.Gone;
                    view.FindViewById(Resource.Id.logbookDateButtons).Visibility = ViewStates.Gone;
                    logbookRowAdvisorActionsView.Visibility = ViewStates.Visible;
                }
                else
                {
                    view.FindViewById(Resource.Id.logBookDateContainer).Visibility = ViewStates.Visible;
                    view.FindViewById(Resource.Id.logbookDateButtons).Visibility = ViewStates.Gone;
                    logbookRowAdvisorActionsView.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Creates a new widget bound to the row's left or right slot and renders the entry into
        /// it. A null field leaves the slot unchanged, and a filter with no widget here hides the
        /// slot. For example, Weight with firstField false makes the right slot visible and draws a
        /// WeightWidgetControl in it.
        /// </summary>
        public void RenderField(LogBookFilterType? field, LogBookEntryViewModel entry, LogBookRowDetailView parent, bool firstField)
        {
            if (!field.HasValue) { return; }

            LogbookEntryWidget logbookEntryWidget;

            View v;

            if (firstField)
            {
                v = parent.FindViewById(Resource.Id.logBookDetailLeft);
            }
            else
            {
                v = parent.FindViewById(Resource.Id.logBookDetailRight);
            }
            // The slot is made visible before the switch so that the default case can hide it
            // again.
            v.Visibility = ViewStates.Visible;

            switch (field.Value)
            {
                case LogBookFilterType.BloodPressure:
                    logbookEntryWidget = new BloodPressureWidgetControl(Context, firstField, parent, _userSettings);
                    break;
                case LogBookFilterType.MealMetric:
                    logbookEntryWidget = new MealMetricWidgetControl(Context, firstField, parent, _userSettings);
                    break;
                case LogBookFilterType.Exercise:
                    logbookEntryWidget = new ExerciseWidgetControl(Context, firstField, parent);
                    break;
                case LogBookFilterType.Insulin:
                    logbookEntryWidget = new InsulinWidgetControl(Context, firstField, parent);
                    break;
                case LogBookFilterType.Weight:
                    logbookEntryWidget = new WeightWidgetControl(Context, firstField, parent, _userSettings);
                    break;
                case LogBookFilterType.Energy:
                    logbookEntryWidget = new EnergyLevelWidgetControl(Context, firstField, parent);
                    break;
                case LogBookFilterType.Medication:
                    logbookEntryWidget = new MedicationWidgetControl(Context, firstField, parent);
                    break;
                case LogBookFilterType.HealthState:
                    logbookEntryWidget = new HealthStateWidgetControl(Context, firstField, parent);
                    break;
                case LogBookFilterType.Note:
                    logbookEntryWidget = new NotesWidgetControl(Context, firstField, parent);
                    break;
                case LogBookFilterType.Advisor:
                    logbookEntryWidget = new AdvisorRecommendationWidget(Context, firstField, parent, _userSettings);
                    break;
                default:
                    v.Visibility = ViewStates.Gone;
                    return;
            }

            logbookEntryWidget.Render(entry);
        }

        /// <summary>
        /// Works like the filter overload but is keyed by LogBookEntryField. Its mapping has no
        /// advisor entry, so only the listed fields get a widget and any other value hides the
        /// slot.
        /// </summary>
        public void RenderField(LogBookEntryField? field, LogBookEntryViewModel entry, LogBookRowDetailView parent, bool firstField)
        {
            if (!field.HasValue) { return; }

            LogbookEntryWidget logbookEntryWidget;

            View v;

            if (firstField)
            {
                v = parent.FindViewById(Resource.Id.logBookDetailLeft);
            }
            else
            {
                v = parent.FindViewById(Resource.Id.logBookDetailRight);
            }
            v.Visibility = ViewStates.Visible;

            switch (field.Value)
            {
                case LogBookEntryField.BloodPressure:
                    logbookEntryWidget = new BloodPressureWidgetControl(Context, firstField, parent, _userSettings);
                    break;
                case LogBookEntryField.Meal:
                    logbookEntryWidget = new MealMetricWidgetControl(Context, firstField, parent, _userSettings);
                    break;
                case LogBookEntryField.Exercise:
                    logbookEntryWidget = new ExerciseWidgetControl(Context, firstField, parent);
                    break;
                case LogBookEntryField.Insulin:
                    logbookEntryWidget = new InsulinWidgetControl(Context, firstField, parent);
                    break;
                case LogBookEntryField.Weight:
                    logbookEntryWidget = new WeightWidgetControl(Context, firstField, parent, _userSettings);
                    break;
                case LogBookEntryField.EnergyLevel:
                    logbookEntryWidget = new EnergyLevelWidgetControl(Context, firstField, parent);
                    break;
                case LogBookEntryField.Medication:
                    logbookEntryWidget = new MedicationWidgetControl(Context, firstField, parent);
                    break;
                case LogBookEntryField.HealthState:
                    logbookEntryWidget = new HealthStateWidgetControl(Context, firstField, parent);
                    break;
                case LogBookEntryField.Notes:
                    logbookEntryWidget = new NotesWidgetControl(Context, firstField, parent);
                    break;
                default:
                    v.Visibility = ViewStates.Gone;
                    return;
            }

            logbookEntryWidget.Render(entry);
        }

        /// <summary>
        /// A date is shown only when the entry has a timestamp and a time zone that is not local,
        /// and it is formatted in that zone. In every other case the row's date is removed.
        /// </summary>
        private void DrawDate(LogBookEntryViewModel entry, LogBookRowDetailView view)
        {
            if (entry != null && entry.Data.Timestamp != null && entry.Data.TimeZone != null && !entry.Data.TimeZone.IsLocal)
            {
                var differentTimezoneString = UIDateTimeFormatter.DateTimeWrapperToLogbookDateWithDifferentTimezone(calendar: entry.Data.Timestamp, tz: entry.Data.TimeZone);
                view.SetDate(differentTimezoneString);
            }
            else
            {
                view.RemoveDate();
            }
        }
    }
}
