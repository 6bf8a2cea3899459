/*
 * Restricts what numeric EditText fields accept for each kind of reading. Each public method picks
 * digit limits for its measurement and, where a unit is passed, asks that unit whether it uses
 * decimals. Every one then hands an Options bundle to the private method, which installs the input
 * filters and the keyboard type. Decimal fields get a digits-before/after filter plus a length
 * cap, and whole-number fields get a digits-only key listener plus their own cap.
 */
using Android.Text;
using Android.Text.Method;
using Android.Widget;
using Java.Lang;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Presentation.Extensions;

using String = System.String;

namespace Telvimex.AccuChekConnect.Android.Extensions
{
    public static class EditTextExtensions
    {
        /// <summary>
        /// Limits for one field. The length caps count every character, including the decimal
        /// point, and only the cap that matches IsDecimal is applied.
        /// </summary>
        private class Options
        {
            public int MaxLengthNoDecimal;
            public int MaxLengthWithDecimal;
            public int DigitsBeforeDecimal;
            public int DigitsAfterDecimal;
            public bool IsDecimal;
        }

        public static void ConfigureKeyboardFiltersForCarb(this EditText target, bool isCarbDecimal)
        {
            // Two whole digits and one decimal: "12.3" fills the 4-character cap, while without
            // decimals the cap of 3 allows up to "999".
            ConfigureKeyboardFilters(target,
                new Options
                {
                    DigitsBeforeDecimal = 2,
                    DigitsAfterDecimal = 1,
                    MaxLengthWithDecimal = 4,
                    MaxLengthNoDecimal = 3,
                    IsDecimal = isCarbDecimal
                });
        }

        public static void ConfigureKeyboardFiltersForCarb(this EditText target, CarbUnit units)
        {
            target.ConfigureKeyboardFiltersForCarb(units.IsDecimal());
        }

        public static void ConfigureKeyboardFiltersForBg(this EditText target, bool isBgDecimal)
        {
            ConfigureKeyboardFilters(target,
                new Options
                {
                    DigitsBeforeDecimal = 2,
                    DigitsAfterDecimal = 1,
                    MaxLengthWithDecimal = 4,
                    MaxLengthNoDecimal = 3,
                    IsDecimal = isBgDecimal
                });
        }

        public static void ConfigureKeyboardFiltersForBg(this EditText target, BloodGlucoseUnit units)
        {
            target.ConfigureKeyboardFiltersForBg(units.IsDecimal());
        }

        public static void ConfigureKeyboardFiltersForBloodPressure(this EditText target, BloodPressureUnit units)
        {
            ConfigureKeyboardFilters(target,
                new Options
                {
                    DigitsBeforeDecimal = 2,
                    DigitsAfterDecimal = 1,
                    MaxLengthWithDecimal = 4,
                    MaxLengthNoDecimal = 3,
                    IsDecimal = units.IsDecimal()
                });
        }

        public static void ConfigureKeyboardFiltersForWeight(this EditText target, WeightUnit units)
        {
            // Three whole digits allow readings of 100 or more, so the decimal cap is 5, e.g.
            // "123.4", and the whole-number cap of 3 allows "123".
            ConfigureKeyboardFilters(target,
                new Options
                {
                    DigitsBeforeDecimal = 3,
                    DigitsAfterDecimal = 1,
                    MaxLengthWithDecimal = 5,
                    MaxLengthNoDecimal = 3,
                    IsDecimal = units.IsDecimal()
                });
        }

        public static void ConfigureKeyboardFiltersForInsulin(this EditText target)
        {
            // IsDecimal is always true here, so MaxLengthNoDecimal stays 0 and is not consulted; 2
            // + 2 digits plus the point gives the cap of 5, e.g. "12.34".
            ConfigureKeyboardFilters(target,
                new Options
                {
                    DigitsBeforeDecimal = 2,
                    DigitsAfterDecimal = 2,
                    MaxLengthWithDecimal = 5,
                    IsDecimal = true
                });
        }

        public static void ConfigureKeyboardFiltersForInsulinInBolusAdvice(this EditText target)
        {
            // Same as the general insulin field but with one decimal place, so the cap drops to 4,
            // e.g. "12.3".
            ConfigureKeyboardFilters(target,
                new Options
                {
                    DigitsBeforeDecimal = 2,
                    DigitsAfterDecimal = 1,
                    MaxLengthWithDecimal = 4,
                    IsDecimal = true
                });
        }

        private static void ConfigureKeyboardFilters(EditText textField, Options opts)
        {
            if (opts.IsDecimal)
            {
                // SetFilters replaces the field's current filters, so calling another configure
                // method swaps the rules rather than adding to them.
                textField.SetFilters(new IInputFilter[]
                {
                    new DecimalDigitsInputFilter(opts.DigitsBeforeDecimal, opts.DigitsAfterDecimal),
                    new InputFilterLengthFilter(opts.MaxLengthWithDecimal)
                });

                textField.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            }
            else
            {
                // Only the ten digit characters are accepted here, so a decimal point or minus
                // sign from any keyboard is rejected.
                textField.KeyListener = DigitsKeyListener.GetInstance("0123456789");
                textField.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(opts.MaxLengthNoDecimal) });
                textField.InputType = InputTypes.ClassNumber;
            }
        }
    }
}
