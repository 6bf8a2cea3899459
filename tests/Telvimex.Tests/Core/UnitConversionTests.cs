/*
 * Checks how glucose and carb values convert between stored and display units. Display follows the
 * IDisplayUnits given to the entry or converter, and changing it later changes later output.
 * Expected strings assume the invariant culture set in the constructor.
 */
using System.Globalization;
using System.Threading;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Xunit;

namespace Telvimex.Tests.Core
{
    public class UnitConversionTests
    {
        public UnitConversionTests()
        {
            // Fixes "." as the decimal separator, so "5.5" and "2.5" match whatever culture the
            // machine uses. The constructor runs before each test.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void BloodGlucoseIsShownInTheUnitTheDisplayUnitsSet()
        {
            var units = new TestDisplayUnits { BgUnit = BloodGlucoseUnit.Mmoll };
            var entry = new LogBookEntry(units);
            // The value is stored in mg/dL, but the entry shows it in the units object's current
            // BgUnit.
            entry.BgValue.DomainValue = new Bg(100, BloodGlucoseUnit.Mgdl);

            // 100 / 18.02 = 5.549…, one decimal for mmol/L
            Assert.Equal("5.5", entry.BgValue.DisplayValue());

            // The entry reads the same units instance, so this change alone switches its display
            // to mg/dL.
            units.BgUnit = BloodGlucoseUnit.Mgdl;
            Assert.Equal("100", entry.BgValue.DisplayValue());

            // the other way: 5.5 mmol/L is 99.11 mg/dL, shown whole
            var converter = new BgToStringConverter(units);
            // 5.5 × 18.02 = 99.11 mg/dL, shown as the whole number 99.
            Assert.Equal("99", converter.Convert(new Bg(5.5m, BloodGlucoseUnit.Mmoll)));
            // readings compare by their rounded mg/dL value, whatever unit they were entered in
            Assert.Equal(new Bg(99, BloodGlucoseUnit.Mgdl), new Bg(5.5m, BloodGlucoseUnit.Mmoll));
        }

        [Fact]
        public void CarbsAreStoredInGramsAndShownInTheChosenExchangeUnit()
        {
            // The amount is entered in BE and kept in grams.
            var units = new TestDisplayUnits { CarbUnit = CarbUnit.BE };
            var entry = new LogBookEntry(units)
            {
                Meal = Meal.WithCarbAmount(new Carb(2.5m, CarbUnit.BE))
            };

            // 2.5 BE is stored as 30 g, which is 12 g per BE.
            Assert.Equal(30m, entry.Meal.CarbAmount.ValueInGram());
            Assert.Equal("2.5", CarbConverter.ConvertToDisplay(entry.Meal.CarbAmount, entry.GetCarbUnit()));

            units.CarbUnit = CarbUnit.Grams;
            // The stored 30 g is unchanged, and only the display unit differs.
            Assert.Equal("30", CarbConverter.ConvertToDisplay(entry.Meal.CarbAmount, entry.GetCarbUnit()));

            // 30 g in 15 g exchanges, and 12.5 g rounded away from zero
            Assert.Equal(2m, CarbConverter.ConvertToDecimal(entry.Meal.CarbAmount, CarbUnit.CE_115));
            // 12.5 g rounds away from zero to 13, not to the even 12.
            Assert.Equal("13", CarbConverter.ConvertToDisplay(new Carb(12.5m, CarbUnit.Grams), CarbUnit.Grams));
        }
    }
}
