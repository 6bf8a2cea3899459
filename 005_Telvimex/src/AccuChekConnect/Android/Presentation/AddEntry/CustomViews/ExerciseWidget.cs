using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using static Telvimex.AccuChekConnect.Core.DomainModel.Exercise;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// Exercise section of the add-entry form: the exercise type, its duration in minutes and its
    /// intensity.
    /// </summary>
    public class ExerciseWidget : BindableLinearLayout
    {
        private TextSpinner _typeSpinner;
        private EditText _durationField;
        private TextSpinner _intensitySpinner;

        protected ExerciseWidget(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ExerciseWidget(Context context)
            : base(context)
        {
            SetUpView(context);
        }

        public ExerciseWidget(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetUpView(context);
        }

        void SetUpView(Context context)
        {
            Orientation = Orientation.Vertical;
            EntryWidgetViews.AddTitle(this, AppResources.EntryExercise);
            _typeSpinner = new TextSpinner(context, null);
            AddView(_typeSpinner);
            _durationField = EntryWidgetViews.AddNumberField(this, null);
            _intensitySpinner = new TextSpinner(context, null);
            AddView(_intensitySpinner);
        }

        public void Initialize(Activity activity, AddEntryViewModel viewModel)
        {
            var exercise = viewModel.Exercise;
            Bindings.OneWayBind(exercise, vm => vm.LogBookEntry, () =>
            {
                _typeSpinner.Initialize(activity, exercise.ExerciseTypes.Select(t => new PickerItem<ExerciseTypeViewModel>(t, t.Text)).ToList(),
                    type => exercise.Type = type, exercise.Type);
                _intensitySpinner.Initialize(activity, viewModel.ExerciseIntensities, intensity => exercise.IntensityType = intensity, exercise.IntensityType);
            });
            Bindings.OneWayBind(exercise, vm => vm.Duration, duration =>
            {
                if (ParseDuration() != duration)
                {
                    EntryWidgetViews.SetTextIfChanged(_durationField, duration?.ToString());
                }
            });
            Bindings.OneWayBind(exercise, vm => vm.CanEditType, canEdit => _typeSpinner.Enabled = canEdit);
            Bindings.OneWayBind(exercise, vm => vm.CanEditDuration, canEdit => _durationField.Enabled = canEdit);
            Bindings.OneWayBind(exercise, vm => vm.CanEditIntensity, canEdit => _intensitySpinner.Enabled = canEdit);

            _durationField.TextChanged += (sender, args) => exercise.Duration = ParseDuration();
        }

        int? ParseDuration()
        {
            int duration;
            return int.TryParse(_durationField.Text, out duration) ? duration : (int?)null;
        }
    }
}
