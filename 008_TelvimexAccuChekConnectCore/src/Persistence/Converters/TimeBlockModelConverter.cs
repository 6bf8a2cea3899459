/*
 * Converts calculator time blocks between the domain model and database rows. The start time is
 * stored as a minute count, and every quantity is stored as a double in mg/dL or grams, so the
 * unit of the domain value is not kept. Loading casts the values back to decimal and rebuilds them
 * in those units.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    public class TimeBlockModelConverter
    {
        public TimeBlockDbItem ConvertFromDomainModel(TimeBlock domain)
        {
            var dao = new TimeBlockDbItem
            {
                Id = domain.Id,
                StartTime = domain.DesiredTime.TotalMinutes(),
                TargetRangeLower = (double)domain.TargetRange.Lower.ValueInMgdl(),
                TargetRangeUpper = (double)domain.TargetRange.Upper.ValueInMgdl(),
                CarbRatioUnits = (double)domain.CarbRatioInsulin,
                CarbRatioBaseValue = (double)domain.CarbRatioCarb.ValueInGram(),
                InsulinSensitivityUnits = (double)domain.InsulinSensitivityInsulin,
                InsulinSensitivityBaseValue = (double)domain.InsulinSensitivityBg.ValueInMgdl()
            };
            return dao;
        }

        public TimeBlock ConvertToDomainModel(TimeBlockDbItem model)
        {
            // The constructor takes start time, lower and upper target, carb ratio insulin and
            // carbs, then sensitivity insulin and glucose, in that order.
            return new TimeBlock(
                Time.FromMinutes(model.StartTime),
                new Bg((decimal)model.TargetRangeLower, BloodGlucoseUnit.Mgdl),
                new Bg((decimal)model.TargetRangeUpper, BloodGlucoseUnit.Mgdl),
                (decimal)model.CarbRatioUnits,
                new Carb((decimal)model.CarbRatioBaseValue, CarbUnit.Grams),
                (decimal)model.InsulinSensitivityUnits,
                new Bg((decimal)model.InsulinSensitivityBaseValue, BloodGlucoseUnit.Mgdl))
            {
                // Id is not a constructor parameter, so it is set after construction.
                Id = model.Id
            };
        }
    }
}
