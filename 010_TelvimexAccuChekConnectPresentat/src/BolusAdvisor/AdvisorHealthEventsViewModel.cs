/*
 * Lets the user edit the list of health events used by the bolus advisor. The constructor loads
 * events from the repository into an observable collection of row view models. Add appends a new
 * event only when no row already has that title. Save writes every row back, reports a count to
 * analytics, publishes a settings-changed message and navigates back. Cancel navigates back
 * without writing anything, so changes held only in the collection are not persisted.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation.Menu;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class AdvisorHealthEventsViewModel : ScreenViewModel
    {
        readonly ItemTrackingObservableCollection<AdvisorHealthEventViewModel> _healthEvents;
        IBolusNavigator _navigator;
        readonly IEventTracker _eventTracker;
        readonly ITinyMessengerHub _messageHub;
        IHealthStateRepository _repository;
        public IReadOnlyItemTrackingCollection<AdvisorHealthEventViewModel> HealthEvents
        {
            get { return _healthEvents; }
        }

        public ICommand CancelCommand
        {
            get;
            private set;
        }

        public ICommand SaveCommand
        {
            get;
            private set;
        }

        public MenuViewModel MenuViewModel { get; private set; }

        public AdvisorHealthEventsViewModel(IHealthStateRepository repository, IBolusNavigator navigator, IMenuViewModelFactory mvmFactory, IEventTracker eventTracker, ITinyMessengerHub messageHub)
        {
            MenuViewModel = mvmFactory.Create(MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions);

            _repository = repository;
            _navigator = navigator;
            _eventTracker = eventTracker;
            _messageHub = messageHub;

            // The query result is turned into an array once, so the repository is read a single
            // time, and each returned event becomes one row view model.
            HealthEvent[] healthEvents = repository.GetHealthEvents(10).ToArray();
            _healthEvents = new ItemTrackingObservableCollection<AdvisorHealthEventViewModel>(healthEvents.Select(he => new AdvisorHealthEventViewModel(he)));

            CancelCommand = new DelegateCommand(Cancel);
            SaveCommand = new DelegateCommand(Save);
        }

        /// <summary>
        /// A duplicate title is ignored without any signal to the caller. For example, if "Illness"
        /// exists, Add("illness", 20) adds nothing. A new event gets Created stamped with
        /// DateTimeWrapper.Now.
        /// </summary>
        public void Add(string title, int value)
        {
            if (IsUniqueHealthEvent(title))
            {
                _healthEvents.Add(new AdvisorHealthEventViewModel(new HealthEvent
                {
                    Created = DateTimeWrapper.Now,
                    Effect = value,
                    Title = title
                }));
            }
        }

        public bool IsUniqueHealthEvent(string title)
        {
            // Titles are compared against each row's EventTitle with CurrentCultureIgnoreCase, so
            // uniqueness is case-insensitive under the current culture.
            return !HealthEvents.Any(he => string.Equals(he.EventTitle, title, StringComparison.CurrentCultureIgnoreCase));
        }

        void Cancel()
        {
            _navigator.GoBack();
        }

        void Save()
        {
            // Every row is persisted through EventForPersistance, including rows whose Value is 0.
            HealthEvent[] healthEvents = HealthEvents.Select(he => he.EventForPersistance).ToArray();
            _repository.UpdateAdvisorHealthEvents(healthEvents);

            // The reported count includes only rows with a nonzero Value. For example, rows with
            // values 0, 10 and -5 report 2.
            _eventTracker.TrackEvent("metrics", 
                                     "metrics", 
                                     "numberOfHealthStatesConfigured", 
                                     HealthEvents.Count(healthEvent => healthEvent.Value != 0));

            // The message is published before navigating back, so listeners see the change while
            // this screen is still current.
            _messageHub.Publish(new BolusAdvisorSettingsChangedMessage());
            _navigator.GoBack();
        }
    }
}
