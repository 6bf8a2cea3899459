/*
 * Shows the exercise events held by an AdvisorExercisesViewModel as one inflated row each, and
 * lets the user edit a row's value or add a new exercise through AddEntryActivity dialogs. Save
 * and Cancel pass straight to the view model's commands. The view model is created lazily on first
 * use, and the base class, the button handlers and the dialog callbacks all share that one
 * instance. OnCreate sets the layout and the texts first and only then builds the rows, and adding
 * an exercise rebuilds every row from the view model's list.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.BolusAdvisor
{
	[Activity(WindowSoftInputMode = SoftInput.StateHidden,
	   ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Exported = false)]
	public class AdvisorExercisesActivity : ActivityBase
	{
		[InjectView(Resource.Id.advisorEventTableContent)]
		ViewGroup _masterLayout;

		[InjectView(Resource.Id.addEventDialogTitle)]
		TextView _titleTextView;

		[InjectView(Resource.Id.editEventPageDescriptionLabel)]
		TextView _pageDescriptionTextView;

		[InjectView(Resource.Id.button_hba1c_ok)]
		Button _okButton;

		[InjectView(Resource.Id.button_add)]
		Button _addEventButton;

		[InjectView(Resource.Id.button_hba1c_back)]
		Button _backButton;

		AdvisorExercisesViewModel _viewModel;
		public AdvisorExercisesViewModel ViewModel
		{
			get
			{
				// Created on the first access and reused afterwards, so GetViewModel,
				// PopulateExercises and every callback work on the same instance.
				return _viewModel ?? (_viewModel = CreateViewModel<AdvisorExercisesViewModel>());
			}
		}

		protected override System.ComponentModel.INotifyPropertyChanged GetViewModel()
		{
			return ViewModel;
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.advisor_exercise_activity);

			//title
			_titleTextView.Text = AppResources.ExerciseEventsTitle;
			_pageDescriptionTextView.Text = AppResources.ExerciseEventsWizardDescription;
			_addEventButton.Text = AppResources.AddExerciseEventButton;
			//ok
			_okButton.Text = AppResources.SaveButton;
			_okButton.Click += (_, __) =>
			{
				ViewModel.SaveCommand.Execute(null);
			};
			//cancel
			_backButton.Text = AppResources.CancelButton;
			_backButton.Click += (_, __) =>
			{
				ViewModel.CancelCommand.Execute(null);
			};

			// Rows are built last, after the layout is set and the button texts and handlers are
			// in place.
			PopulateExercises();
		}

		void PopulateExercises()
		{
			// Existing rows are cleared only when the list has entries; with an empty list,
			// whatever _masterLayout already holds stays as it is.
			if (ViewModel.Excercises.Count > 0)
			{
				_masterLayout.RemoveAllViews();
			}

			// Because the layout is cleared first when the list is non-empty, calling this again
			// after an add replaces the old rows instead of duplicating them.
			foreach (var exercise in ViewModel.Excercises)
			{
				InflateExercise(exercise);
			}
		}

		protected internal virtual void InflateExercise(AdvisorExerciseViewModel exercise)
		{
			// Inflated with attachToRoot false, so the parent only supplies layout parameters; the
			// row is added explicitly at the end of the method.
			var layoutView = ((LayoutInflater)GetSystemService(LayoutInflaterService)).Inflate(Resource.Layout.advisor_event_container_layout, _masterLayout, false);
			var titleTextField = layoutView.FindViewById<TextView>(Resource.Id.advisorNewExercise);
			var valueTextField = layoutView.FindViewById<TextView>(Resource.Id.advisorExerciseText);
			var unitTextField = layoutView.FindViewById<TextView>(Resource.Id.advisorExerciseUnits);
			// The unit is set once, while title and value are bound one-way so later view-model
			// changes update the row's text.
			unitTextField.Text = exercise.ExerciseUnit;
			Bindings.OneWayBind(exercise, vm => vm.Title, (title) =>
			{
				titleTextField.Text = title;
			});
			Bindings.OneWayBind(exercise, vm => vm.ExerciseValue, (exerciseValue) =>
			{
				valueTextField.Text = exerciseValue;
			});
			// Tapping the value opens an edit dialog prefilled with the exercise's title and
			// value. Confirming writes the returned effect into exercise.Value and ignores the
			// returned name; cancelling changes nothing.
			valueTextField.Click += (_, __) =>
			{
				AddEntryActivity.EditEventForAdvisorDialog(this, AppResources.HeEventEditTitle, (int effect, string name) =>
				{
					exercise.Value = effect;
				}, () =>
				{
					// Cancelled
				}, exercise.Title, exercise.Value, false);
			};
			_masterLayout.AddView(layoutView);
		}

		/// <summary>
		/// Export exposes the method to Java under this name, so a layout onClick attribute can
		/// call it.
		/// </summary>
		[Export("onAddEventButtonClick")]
		public virtual void OnAddEventButtonClick(View v)
		{
			AddEntryActivity.NewEventForAdvisorDialog(this, AppResources.Add,
				AppResources.ErrorAddEventEmptyTitle, (effect, name) =>
				{
					// The new exercise is added to the view model first and then every row is
					// rebuilt, so the new entry appears in the list.
					ViewModel.Add(name, effect);
					PopulateExercises();
				},
				() =>
				{
					// Cancelled
				}, false);
		}

		protected override MenuViewModel GetMenuItems()
		{
			return ViewModel.MenuViewModel;
		}

		protected override bool HasActionBarBackButton
		{
			get { return true; }
		}

		protected override string LabelTitle
		{
			get { return AppResources.Advisor; }
		}
	}
}
