/*
 * Shows the bolus advisor's health events as an editable list. Each event view model is inflated
 * into a row inside the master layout, with its title and value bound one-way. Tapping a value
 * opens an edit dialog whose result is written back to that event. Adding an event goes through a
 * new-event dialog that calls the view model's Add and then rebuilds every row, and Save and
 * Cancel are forwarded to the view model's commands.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
    /// <summary>
    /// Orientation and screen-size changes are handled without recreating the activity, so the
    /// lazily created view model and the inflated rows survive rotation.
    /// </summary>
    [Activity(
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
    WindowSoftInputMode = SoftInput.StateHidden,
    Exported = false)]
    public class AdvisorHealthEventsActivity : ActivityBase
    {
        #region Fields

        [InjectView(Resource.Id.masterLayoutLLT)]
        ViewGroup _masterLayout;
        [InjectView(Resource.Id.wizardTitle)]
        TextView _titleTextView;
        [InjectView(Resource.Id.pageDescription)]
        TextView _pageDescriptionTextView;
        [InjectView(Resource.Id.okButton)]
        Button _okButton;
        [InjectView(Resource.Id.addButton)]
        Button _addEventButton;
        [InjectView(Resource.Id.backButton)]
        Button _backButton;

        AdvisorHealthEventsViewModel _viewModel;

        #endregion

        #region Properties

        /// <summary>
        /// Created on first access and then cached, so OnCreate, the click handlers and
        /// GetViewModel all share one instance for the activity's life.
        /// </summary>
        public AdvisorHealthEventsViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<AdvisorHealthEventsViewModel>()); }
        }

        #endregion

        #region Methods

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout has to be set before any of the injected view fields below are read.
            SetContentView(Resource.Layout.AdvisorHEWizardPage);

            _titleTextView.Text = AppResources.HealthEventsTitle;
            _pageDescriptionTextView.Text = AppResources.HealthEventsWizardDescription;
            _addEventButton.Text = AppResources.AddHealthState;
            _okButton.Text = AppResources.SaveButton;
            _okButton.Click += (_, __) => ViewModel.SaveCommand.Execute(null);
            _backButton.Text = AppResources.CancelButton;
            _backButton.Click += (_, __) => ViewModel.CancelCommand.Execute(null);

            PopulateHealthEvents();
        }

        /// <summary>
        /// Rebuilds the rows from the current HealthEvents. The container is cleared only when
        /// there is at least one event, so with an empty list any children already in the layout
        /// stay in place. After an add, all old rows are removed and every event is inflated again,
        /// rather than only the new one being appended.
        /// </summary>
        void PopulateHealthEvents()
        {
            if (ViewModel.HealthEvents.Count() > 0)
            {
                _masterLayout.RemoveAllViews();
            }
            foreach (AdvisorHealthEventViewModel healthEvent in ViewModel.HealthEvents)
            {
                InflateHealthEvent(healthEvent);
            }
        }

        protected internal virtual void InflateHealthEvent(
            AdvisorHealthEventViewModel healthEvent)
        {
            // Inflated against the master layout so it gets that parent's layout parameters, but
            // not attached (false); the row is added explicitly at the end of the method so it is
            // attached exactly once.
            View healthEventView =
                (LayoutInflater.From(this)).Inflate(
                    Resource.Layout.AdvisorHEWizardPageEntry, _masterLayout, false);
            TextView titleTextField =
                healthEventView.FindViewById<TextView>(Resource.Id.healthEeventsTitle);
            TextView valueTextField =
                healthEventView.FindViewById<TextView>(Resource.Id.healthEeventsValue);

            healthEventView.FindViewById<TextView>(Resource.Id.healthEventsUnitTag).Text
                = healthEvent.EventUnit;

            // These one-way bindings refresh the row whenever the event's title or value changes,
            // including after the edit dialog below sets Value.
            Bindings.OneWayBind(healthEvent, vm => vm.EventTitle, (title) => titleTextField.Text = title);
            Bindings.OneWayBind(healthEvent, vm => vm.EventValue, (eventValue) => valueTextField.Text = eventValue);

            // The dialog is seeded with the event's current title and value. Only the returned
            // effect is stored, the returned name is ignored, and cancelling does nothing.
            valueTextField.Click += (_, __) =>
                AddEntryActivity.EditEventForAdvisorDialog(this, AppResources.HeEventEditTitle,
                new Action<int,string>((int effect, string name) =>
                {
                    healthEvent.Value = effect;
                }),
                new Action(() => { }),
                healthEvent.EventTitle, healthEvent.Value, true);

            _masterLayout.AddView(healthEventView);
        }

        /// <summary>
        /// Export makes this method callable from Java under the name onAddEventButtonClick, the
        /// form an XML onClick attribute uses to find its handler.
        /// </summary>
        [Export("onAddEventButtonClick")]
        public virtual void OnAddEventButtonClick(View v)
        {
            AddEntryActivity.NewEventForAdvisorDialog(this,
            AppResources.Add,
            AppResources.ErrorAddEventEmptyTitle,
            new Action<int, string>((int effect, string name) =>
            {
                // The new event is added with the name and effect returned by the dialog, and then
                // the whole list is redrawn from the view model.
                ViewModel.Add(name, effect);
                PopulateHealthEvents();
            }),
            new Action(() => { }), true);
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        protected override bool HasActionBarBackButton
        {
            get
            {
                return true;
            }
        }

        protected override string LabelTitle
        {
            get
            {
                return AppResources.Advisor;
            }
        }

        #endregion
    }
}
