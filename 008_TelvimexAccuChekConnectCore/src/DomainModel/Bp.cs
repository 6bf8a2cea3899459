/*
 * Immutable blood pressure stored internally in kPa. mmHg input is divided by 7.5002 on
 * construction and multiplied by 7.5002 when read back, so 120 mmHg is stored as about 15.9996
 * kPa.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public class Bp
    {
        private readonly decimal _value;

        public static readonly Bp Max = new Bp(40M, BloodPressureUnit.Kpa);
        public static readonly Bp Min = new Bp(6M, BloodPressureUnit.Kpa);

        public Bp(decimal value, BloodPressureUnit unit)
        {
            switch (unit)
            {
                case BloodPressureUnit.Kpa:
                    _value = value;
                    break;
                case BloodPressureUnit.Mmhg:
                    _value = value / ConversionMmhg;
                    break;
                default:
                    // Any unit other than kPa or mmHg throws, so every Bp instance has a defined
                    // kPa value.
                    throw new ArgumentOutOfRangeException("unit", unit, "invalid BloodPressureUnit");
            }
        }

        public decimal ValueInKpa()
        {
            return _value;
        }

        public decimal ValueInMmHg()
        {
            return _value * ConversionMmhg;
        }

        private const decimal ConversionMmhg = 7.5002M;
    }
}
