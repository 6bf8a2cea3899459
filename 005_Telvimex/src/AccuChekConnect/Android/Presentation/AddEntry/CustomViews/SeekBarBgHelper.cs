/*
 * Links a SeekBar to the blood glucose value of the entry being edited. It turns slider progress
 * into a Bg value in the entry's display unit and back again. Changes the user makes on the slider
 * are written to the view model and announced through BgChanged. Changes in the view model are
 * pushed to the slider through a one-way binding. Dispose removes both links.
 */
using System;
using System.Linq.Expressions;
using Android.Widget;
using Android.App;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Presentation.ViewModels;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    internal class SeekBarBgHelper : PropertyChangedBase
    {
        private readonly SeekBar _bar;
        private readonly BgValue _bg;
        private readonly IDisposable _bgValueBinding;

        public event EventHandler BgChanged;

        public AddEntryViewModel ViewModel { get; set; }

        public Bg Value
        {
            // In mg/dL each step is one unit above the minimum; in mmol/L each step is a tenth.
            // For example, with a minimum of 2.0 mmol/L, progress 35 reads as 3.5 + 2.0 = 5.5.
            get { return ForUnit(() => GetMgdlValue(_bar.Progress), () => GetMmolValue(_bar.Progress)); }
            set
            {
                // A null value moves the slider to 0, which is the minimum.
                _bar.Progress = value == null ? 0 : GetSliderValue(value);
                RaisePropertyChanged(nameof(Value));
            }
        }

        public SeekBarBgHelper(SeekBar bar, AddEntryViewModel viewModel)
        {
            ViewModel = viewModel;
            _bar = bar;
            // _bg has to be set before Max is computed, because every slider conversion uses its
            // minimum and display unit.
            _bg = viewModel.LogBookEntryViewModel.Data.BgValue;
            _bar.Max = GetSliderValue(_bg.MaxBgSlider);
            // Runs the current progress through the setter once Max is set, which also raises
            // PropertyChanged for the initial value.
            Value = Value;

            _bar.ProgressChanged += SeekBar_ProgressChanged;

            _bgValueBinding = Bindings.OneWayBind(ViewModel.LogBookEntryViewModel.Data.BgValue,
                bgValue => bgValue.DomainValue,
                ((Bg bg) =>
            {
                Value = bg;
            }));
        }

        private void SeekBar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // Progress set from code, including by the binding below, is ignored. This stops a
            // model update from being written straight back to the model.
            if (!e.FromUser)
                return;

            ViewModel.LogBookEntryViewModel.Data.BgValue.DomainValue = Value;
            RaiseBgChanged();
        }
        
        public override void Dispose()
        {
            base.Dispose();
            _bar.ProgressChanged -= SeekBar_ProgressChanged;
            _bgValueBinding.Dispose();
        }

        T ForUnit<T>(BloodGlucoseUnit unit, Func<T> mgdl, Func<T> mmol)
        {
            switch (unit)
            {
                case BloodGlucoseUnit.Mgdl:
                    return mgdl();

                case BloodGlucoseUnit.Mmoll:
                    return mmol();

                default:
                    // Any unit other than mg/dL or mmol/L stops the conversion with an exception.
                    throw new InvalidOperationException("incorrect bg unit: " + unit);
            }
        }

        T ForUnit<T>(Func<T> mgdl, Func<T> mmol)
        {
            return ForUnit(_bg.GetBgDisplayUnit(), mgdl, mmol);
        }

        Bg GetMgdlValue(int barValue)
        {
            return new Bg(barValue + _bg.Min.ValueInMgdl(), _bg.GetBgDisplayUnit());
        }

        Bg GetMmolValue(int barValue)
        {
            return new Bg(barValue / (decimal)10 + _bg.Min.ValueInMmoll(), _bg.GetBgDisplayUnit());
        }

        int GetMgdlSliderValue(Bg bgValue)
        {
            // Example: with a minimum of 20 mg/dL, a value of 120 gives progress 100.
            return (int)(bgValue.ValueInMgdl() - _bg.Min.ValueInMgdl());
        }

        int GetMmolSliderValue(Bg bgValue)
        {
            // The cast truncates toward zero. With a minimum of 2.0, a value of 5.55 gives 35.5,
            // which becomes 35 and reads back as 5.5.
            return (int)((bgValue.ValueInMmoll() - _bg.Min.ValueInMmoll()) * 10);
        }

        int GetSliderValue(Bg value)
        {
            return ForUnit(() => GetMgdlSliderValue(value), () => GetMmolSliderValue(value));
        }

        void RaiseBgChanged()
        {
            var handler = BgChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
