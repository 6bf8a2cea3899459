/*
 * Holds an optional glucose reading being edited, raises change notifications, and steps the
 * reading up or down within bounds. Min, Max and MaxBgSlider each pass a pair of constants to
 * ValueForUnit: the first is in mg/dL and the second in mmol/L. Increment and decrement keep the
 * value between Min and MaxBgSlider, while ValidateBg accepts the wider range from Min to Max.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class BgValue : PropertyChangedBase
    {
        private readonly IDisplayUnits _displayUnits;
        private bool _hasBgValue;
        private Bg _bgValue;
        /// <summary>
        /// The bounds are 10 mg/dL or 0.6 mmol/L here, 600 or 33.3 for Max, and 300 or 16.6 for the
        /// slider ceiling.
        /// </summary>
        public Bg Min
        {
            get { return ValueForUnit(DomainValue, _displayUnits.BgUnit, 10M, 0.6M); }
        }

        public Bg Max
        {
            get { return ValueForUnit(DomainValue, _displayUnits.BgUnit, 600M, 33.3M); }
        }

        public Bg MaxBgSlider
        {
            get 
            { 
                return ValueForUnit(DomainValue, _displayUnits.BgUnit, 300M, 16.6M); 
            }
        }

        public bool HasBgValue
        {
            get { return _hasBgValue; }
            private set
            {
                RaiseAndSetIfChanged(ref _hasBgValue, value);
            }
        }

        public Bg DomainValue
        {
            get { return _bgValue; }
            set
            {
                RaiseAndSetIfChanged(ref _bgValue, value);
                // HasBgValue follows DomainValue, so assigning null also clears the flag.
                HasBgValue = value != null;
            }
        }

        /// <summary>
        /// With no reading, the static Bg.ValueForUnit builds the bound from the display unit. With
        /// a reading, the reading's own ValueForUnit chooses between the two constants.
        /// </summary>
        private Func<Bg, BloodGlucoseUnit, decimal, decimal, Bg> ValueForUnit = 
            (domainValue, unit, mgdl, mmol) => domainValue == null ? Bg.ValueForUnit(unit, mgdl, mmol) : domainValue.ValueForUnit(mgdl, mmol);

        public BgValue(IDisplayUnits displayUnits)
        {
            _displayUnits = displayUnits;
        }
        public void IncrementBg()
        {
            // Stepping from an empty value starts at Min instead of incrementing from nothing.
            if (!HasBgValue)
            {
                DomainValue = Min;
                HasBgValue = true;
            }
            else
            {
                // A value above the slider ceiling snaps down to it instead of stepping, so 450
                // mg/dL becomes 300.
                if (_bgValue > MaxBgSlider)
                {
                    DomainValue = MaxBgSlider;
                    HasBgValue = true;
                }
                else
                {
                    var value = DomainValue.Increment();
                    DomainValue = value > MaxBgSlider ? MaxBgSlider : value;
                }
            }
        }

        public void DecrementBg()
        {
            if (!HasBgValue)
            {
                DomainValue = Min;
                HasBgValue = true;
            }
            else
            {
                // After snapping to MaxBgSlider, execution still reaches the decrement below. A
                // reading of 450 mg/dL therefore ends one step under 300.
                if (_bgValue > MaxBgSlider)
                {
                    DomainValue = MaxBgSlider;
                    HasBgValue = true;
                }

                var value = DomainValue.Decrement();
                DomainValue = value < Min ? Min : value;
            }
        }

        /// <summary>
        /// An empty value counts as valid. Both bounds are inclusive.
        /// </summary>
        public static bool ValidateBg(BgValue bgValue)
        {
            if (!bgValue.HasBgValue)
            {
                return true;
            }

            return bgValue._bgValue >= bgValue.Min && bgValue._bgValue <= bgValue.Max;
        }

        /// <summary>
        /// null if HasBgValue == false 
        /// </summary>
        public string DisplayValue()
        {
            return HasBgValue ? BgToStringConverter.ConvertToDisplay(DomainValue, _displayUnits.BgUnit) : null;
        }

        public BloodGlucoseUnit GetBgDisplayUnit()
        {
            return _displayUnits.BgUnit;
        }

        /// <summary>
        /// The subtraction is done in mg/dL and the result is stored in mg/dL with the minuend's
        /// display units. Both operands must hold a reading.
        /// </summary>
        public static BgValue operator -(BgValue minuend, BgValue subtrahend)
        {
            return new BgValue(minuend._displayUnits)
            {
                DomainValue = new Bg(minuend.DomainValue.ValueInMgdl() - subtrahend.DomainValue.ValueInMgdl(), BloodGlucoseUnit.Mgdl)
            };
        }
    }
}
