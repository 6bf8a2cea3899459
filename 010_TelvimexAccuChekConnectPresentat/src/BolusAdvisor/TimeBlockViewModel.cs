/*
 * Edits one time block of the bolus advisor schedule through properties bound to the UI. Setters
 * change a working copy, _timeBlock, while _savedBlock holds the last saved state. Every property
 * change recomputes IsDirty by comparing the two copies. Save copies the working copy into the
 * saved one, and Cancel copies the saved one back; both refresh the bound values and leave edit
 * mode. The shared collection of sibling view models gives each block its neighbours. Those
 * neighbours bound the start times offered for the block, wrapping around midnight, and Delete
 * removes the block from that collection after confirmation.
 */
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters;
using Telvimex.PclSupport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class TimeBlockViewModel : ScreenViewModel
    {
        /// <summary>
        /// Granularity of selectable start times. A full day yields 96 choices, from 00:00 to
        /// 23:45.
        /// </summary>
        public static readonly TimeSpan TimeStepAmount = TimeSpan.FromMinutes(15);
        private TimeBlock _timeBlock;
        private TimeBlock _savedBlock;
        /// <summary>
        /// Shared with the sibling blocks. Its item order decides which blocks are previous and
        /// next.
        /// </summary>
        private readonly ItemTrackingObservableCollection<TimeBlockViewModel> _collection;
        private readonly IDisplayUnits _displayUnits;
        private readonly BgToStringConverter _bgToStringConverter;
        private readonly CarbToStringConverter _carbToStringConverter;
        private readonly IDialogBuilder _dialogBuilder;
        private bool _isActiveSelection;
        private bool _isEditing;
        private DateTime _startTime;
        public ICommand DeleteCommand { get; private set; }
        /// <summary>
        /// Text mirrors of the two insulin amounts, re-formatted from the parsed decimals.
        /// </summary>
        private string _carbRatioInsulinValue;
        private string _insulinSensitivityInsulinValue;
        private bool _isDirty;

        public bool IsActiveSelection
        {
            get { return _isActiveSelection; }
            set { RaiseAndSetIfChanged(ref _isActiveSelection, value); }
        }

        public CarbUnit CarbUnit { get { return _displayUnits.CarbUnit; } }
        public BloodGlucoseUnit BgUnit { get { return _displayUnits.BgUnit; } }

        public bool IsEditing
        {
            get { return _isEditing; }
            set { RaiseAndSetIfChanged(ref _isEditing, value); }
        }

        /// <summary>
        /// Function which converts a string to a Bg value.
        /// </summary>
        public Func<string, Bg> ConvertTextToBgFunction
        {
            get { return text => AddEntry.BindingConverters.Bg.StringToBgConverter.Convert(text, _displayUnits.BgUnit); }
        }

        /// <summary>
        /// Function which converts a Bg value to a string.
        /// </summary>
        public Func<Bg, string> ConvertBgToTextFunction
        {
            get { return bgValue => _bgToStringConverter.Convert(bgValue); }
        }

        /// <summary>
        /// Function which converts a string to a Carb value.
        /// </summary>
        public Func<string, Carb> ConvertTextToCarbFunction
        {
            get { return text => StringToCarbConverter.Convert(text, _displayUnits.CarbUnit); }
        }

        /// <summary>
        /// Function which converts a Carb value to a string.
        /// </summary>
        public Func<Carb, string> ConvertCarbToTextFunction
        {
            get { return carbValue => _carbToStringConverter.Convert(carbValue); }
        }

        public bool IsStartBlock { get; set; }

        public string StartTimeDisplay
        {
            // Minutes since midnight, e.g. 07:30 gives 7*60+30 = 450.
            get { return UIDateTimeFormatter.ConvertMinutesToUserTime(_startTime.Hour * 60 + _startTime.Minute); }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                // Only the hour and minute reach DesiredTime, so the date part of value is
                // ignored. StartTimeDisplay derives from _startTime and is raised by hand.
                if (value != _startTime)
                {
                    var minute = value.Hour * 60 + value.Minute;
                    _timeBlock.DesiredTime = Time.FromMinutes(minute);
                    RaiseAndSetIfChanged(ref _startTime, value);
                    this.RaisePropertyChanged("StartTimeDisplay");
                    IsDirty = true;
                }
            }
        }

        public string CarbRatioInsulinValue
        {
            get { return _carbRatioInsulinValue; }
            set
            {
                float carbRatioInsulin;

                // Text that does not parse stores 0 in the block. The value passes through float
                // before the decimal cast, so its precision is limited to float precision.
                if (float.TryParse(value, out carbRatioInsulin))
                {
                    _timeBlock.CarbRatioInsulin = (decimal)carbRatioInsulin;
                }
                else
                {
                    _timeBlock.CarbRatioInsulin = 0;
                }

                // The stored text is re-formatted from the block's value rather than kept as
                // typed, so unparsable input shows as the formatted 0.
                RaiseAndSetIfChanged(ref _carbRatioInsulinValue, NullableTypeToStringConverter.Convert(_timeBlock.CarbRatioInsulin, TrailingZeroPlaces.Tenths));
            }
        }

        public Carb CarbRatioCarbValue
        {
            get { return _timeBlock.CarbRatioCarb; }
            set
            {
                // object.Equals also handles a null current or new value.
                if (!object.Equals(_timeBlock.CarbRatioCarb, value))
                {
                    _timeBlock.CarbRatioCarb = value;
                    this.RaisePropertyChanged("CarbRatioCarbValue");
                }
            }
        }

        public string InsulinSensitivityInsulinValue
        {
            get { return _insulinSensitivityInsulinValue; }
            set
            {
                float insulinSensitivityInsulin;

                if (float.TryParse(value, out insulinSensitivityInsulin))
                {
                    _timeBlock.InsulinSensitivityInsulin = (decimal)insulinSensitivityInsulin;
                }
                else
                {
                    _timeBlock.InsulinSensitivityInsulin = 0;
                }

                RaiseAndSetIfChanged(ref _insulinSensitivityInsulinValue, NullableTypeToStringConverter.Convert(_timeBlock.InsulinSensitivityInsulin, TrailingZeroPlaces.Tenths));
            }
        }

        public Bg InsulinSensitivityBgValue
        {
            get { return _timeBlock.InsulinSensitivityBg; }
            set
            {
                if (!(_timeBlock.InsulinSensitivityBg.Equals(value)))
                {
                    _timeBlock.InsulinSensitivityBg = value;
                    this.RaisePropertyChanged("InsulinSensitivityBgValue");
                }
            }
        }

        public Bg TargetRangeLower
        {
            get { return _timeBlock.TargetRange.Lower; }
            set
            {
                if (!(_timeBlock.TargetRange.Lower.Equals(value)))
                {
                    // TargetRange is replaced, not mutated: a new range keeps the current upper
                    // and takes the new lower.
                    _timeBlock.TargetRange = new TargetRange(_timeBlock.TargetRange.Upper, value);
                    this.RaisePropertyChanged("TargetRangeLower");
                }
            }
        }

        public Bg TargetRangeUpper
        {
            get { return _timeBlock.TargetRange.Upper; }
            set
            {
                if (!_timeBlock.TargetRange.Upper.Equals(value))
                {
                    // Same pattern as TargetRangeLower: a new range takes the new upper and keeps
                    // the current lower.
                    _timeBlock.TargetRange = new TargetRange(value, _timeBlock.TargetRange.Lower);
                    this.RaisePropertyChanged("TargetRangeUpper");
                }
            }
        }

        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                RaiseAndSetIfChanged(ref _isDirty, value);
            }
        }

        public bool ShowCarbRatio { get; }

        /// <summary>
        /// Exposes only the saved copy, so unsaved edits are never persisted through it.
        /// </summary>
        public TimeBlock TimeBlockForPersistence 
        { 
            get { return _savedBlock; }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            // Runs after every property change, including IsDirty itself, so IsDirty always ends
            // up meaning "working copy differs from saved copy". This overrides the plain IsDirty
            // = true set in StartTime.
            IsDirty = !_savedBlock.Equals(_timeBlock);
        }

        public TimeBlockViewModel(TimeBlock tb,
            ItemTrackingObservableCollection<TimeBlockViewModel> collection,
            IUserSettings userSettings,
            IDialogBuilder dialogBuilder)
        {
            _timeBlock = tb;
            _dialogBuilder = dialogBuilder;
            // Must be assigned before UpdateValues runs below, because the property changes it
            // raises reach OnPropertyChanged, which reads _savedBlock. The Id is copied explicitly
            // alongside the copy constructor.
            _savedBlock = new TimeBlock(tb){ Id = tb.Id };
            _collection = collection;
            _displayUnits = userSettings;
            _bgToStringConverter = new BgToStringConverter(userSettings);
            _carbToStringConverter = new CarbToStringConverter(userSettings);
            // The carb ratio is shown only when the fixed meal advisor is off.
            ShowCarbRatio = userSettings.UseFixedMealAdvisor == false;
            DeleteCommand = new DelegateCommand(Delete);
            UpdateValues();
        }

        private void UpdateValues()
        {
            CarbRatioInsulinValue = NullableTypeToStringConverter.Convert(_timeBlock.CarbRatioInsulin, TrailingZeroPlaces.Tenths);
            InsulinSensitivityInsulinValue = NullableTypeToStringConverter.Convert(_timeBlock.InsulinSensitivityInsulin, TrailingZeroPlaces.Tenths);
            RaiseAllPropertiesChanged();
            // Today's date is only a carrier for binding. Only the block's hours and minutes
            // matter.
            DateTime forUiBinding = SystemTime.Now().Date;
            StartTime = forUiBinding.Add(new TimeSpan(_timeBlock.DesiredTime.Hours, _timeBlock.DesiredTime.Minutes, 0));
        }

        public IEnumerable<DateTime> GetAvailableStartTimes()
        {
            // A lone block may start at any slot of the day. Otherwise the choices lie between its
            // neighbours.
            if (_collection.Count == 1)
            {
                return GenerateFullDayTimeRange().ToList();
            }
            else
            {
                return GeneratePartialTimeRange(GetPreviousTimeBlock(), GetNextTimeBlock()).ToList();
            }
        }

        private IEnumerable<DateTime> GenerateFullDayTimeRange()
        {
            var today = SystemTime.Now().Date;
            var current = TimeSpan.Zero;
            var end = TimeSpan.FromDays(1d).Subtract(TimeStepAmount);

            while (current <= end)
            {
                yield return today.Add(current);
                current = current.Add(TimeStepAmount);
            }
        }

        private IEnumerable<DateTime> GeneratePartialTimeRange(TimeBlockViewModel previousTimeBlock, TimeBlockViewModel nextTimeBlock)
        {
            // Starts one step after the previous block and stops before the next block's time.
            // Comparing TimeOfDay lets the range wrap past midnight: previous 22:00 and next 02:00
            // give 22:15 through 01:45. With two blocks, both neighbours are the other block, so
            // other at 08:00 gives 08:15 through 07:45 of the next day. The loop ends only when a
            // step lands exactly on end's time of day.
            DateTime current = previousTimeBlock.StartTime.Add(TimeStepAmount);
            DateTime end = nextTimeBlock.StartTime;

            while (current.TimeOfDay != end.TimeOfDay)
            {
                yield return current;
                current = current.Add(TimeStepAmount);
            }
        }

        private TimeBlockViewModel GetNextTimeBlock()
        {
            var collectionIndex = _collection.IndexOf(this);
            // The modulo wraps the last block around to the first.
            return _collection.ElementAt((collectionIndex + 1) % _collection.Count);
        }

        private TimeBlockViewModel GetPreviousTimeBlock()
        {
            var collectionIndex = _collection.IndexOf(this);
            // The first block wraps around to the last.
            return _collection.ElementAt(collectionIndex == 0 ? _collection.Count - 1 : collectionIndex - 1);
        }

        async public void Delete()
        {
            var result = await _dialogBuilder.ShowConfirmOrCancelDialog(
                AppResources.TimeblockDeleteDialogTitle,
                AppResources.TimeblockDeleteDialogMessage,
                AppResources.TimeblockDeleteDialogConfirmButton,
                AppResources.Cancel);

            // Only an explicit confirmation removes the block. Cancel leaves the collection
            // untouched.
            if (result == ConfirmCancelDialogResult.Confirmed)
            {
                _collection.Remove(this);
            }
        }

        public void Cancel()
        {
            // Restores a fresh copy, so later edits do not alter the saved block.
            _timeBlock = new TimeBlock(_savedBlock){ Id = _savedBlock.Id };
            UpdateValues();
            IsDirty = false;
            IsEditing = false;
        }

        public void Save()
        {
            // Takes a fresh copy of the working block, so further edits do not leak into the saved
            // state.
            _savedBlock = new TimeBlock(_timeBlock){ Id = _timeBlock.Id };
            UpdateValues();
            IsDirty = false;
            IsEditing = false;
        }

        /// <summary>
        /// Checks the working copy, so a block can be validated before Save commits it.
        /// </summary>
        public ValidationResult GenerateValidationResult(ITimeBlockValidator validator)
        {
            return validator.IsValid(
                _timeBlock.TargetRange.Lower,
                _timeBlock.TargetRange.Upper,
                _timeBlock.CarbRatioInsulin,
                _timeBlock.CarbRatioCarb,
                _timeBlock.InsulinSensitivityInsulin,
                _timeBlock.InsulinSensitivityBg);
        }

        /// <summary>
        /// Keeps the date of startTime and takes the hours and minutes from newTime, with seconds
        /// set to zero.
        /// </summary>
        public DateTime DateTimeFromTime(DateTime startTime, Time newTime)
        {
            return new DateTime(startTime.Year, startTime.Month, startTime.Day, newTime.Hours, newTime.Minutes, 0);
        }
    }
}
