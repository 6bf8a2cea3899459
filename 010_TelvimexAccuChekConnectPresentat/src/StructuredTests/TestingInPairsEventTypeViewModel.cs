/*
 * Lets the user pick the kind of event for a TipTest. SetData stores the test and copies its
 * current event type into EventType. EventSelectedCommand writes the chosen type into that same
 * TipTest and navigates to the event settings screen with it. BackCommand returns with the test
 * unchanged.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
	public class TestingInPairsEventTypeViewModel : ScreenViewModel, IAcceptData<TipTest>
	{
		private readonly IStructuredTestingNavigator _structuredTestingNavigator;
		private TipTest _currentTipTest;
		private StructuredTestEventType _eventType;
		private readonly MenuViewModel _menuViewModel;

		public StructuredTestEventType EventType
		{
			get { return _eventType; }
			private set { RaiseAndSetIfChanged(ref _eventType, value); }
		}

		public MenuViewModel MenuViewModel
		{
			get { return _menuViewModel; }
		}

		public ICommand EventSelectedCommand { get; private set; }
		public ICommand BackCommand { get; private set; }

		public TestingInPairsEventTypeViewModel(IMenuViewModelFactory menuViewModelFactory, IStructuredTestingNavigator structuredTestingNavigator)
		{
			_structuredTestingNavigator = structuredTestingNavigator;
			_menuViewModel = menuViewModelFactory.Create(DefaultMenuItems);

			// The command parameter arrives as a StructuredTestEventType, which is the chosen
			// event kind.
			EventSelectedCommand = new DelegateCommand<StructuredTestEventType>(SelectedEventType);
			BackCommand = new DelegateCommand(() => _structuredTestingNavigator.GoBack(_currentTipTest));
		}

		/// <summary>
		/// Changes the shared TipTest before navigating, so the settings screen's SetData reads the
		/// new type.
		/// </summary>
		private void SelectedEventType(StructuredTestEventType eventType)
		{
			_currentTipTest.SetEventType(eventType);
			_structuredTestingNavigator.ShowTestingInPairsEventSettings(_currentTipTest);
		}

		void IAcceptData<TipTest>.SetData(TipTest currentTipTest)
		{
			_currentTipTest = currentTipTest;
			EventType = _currentTipTest.GetEventType().Value;
		}
	}
}
