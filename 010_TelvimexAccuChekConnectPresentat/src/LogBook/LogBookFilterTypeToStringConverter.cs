/*
 * Maps each log book filter type to its localized label from the app resources. The switch has
 * twelve named cases, each returning its own resource string. A value without a case gets null, so
 * a caller that displays the result has to cope with a missing label.
 */
using Autofac;
using Autofac.Core;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public static class LogBookFilterTypeToStringConverter
    {
        public static string Convert(LogBookFilterType source)
        {
            switch (source)
            {
                case LogBookFilterType.All:
                    return AppResources.LogbookFilter_All;
                case LogBookFilterType.Advisor:
                    return AppResources.LogbookFilter_Advisor;
				case LogBookFilterType.bG:
                    return AppResources.LogbookFilter_bG;
                case LogBookFilterType.MealMetric:
                    return AppResources.LogbookFilter_MealMetric;
                case LogBookFilterType.Energy:
                    return AppResources.LogbookFilter_Energy;
                case LogBookFilterType.Exercise:
                    return AppResources.LogbookFilter_Exercise;
                case LogBookFilterType.Insulin:
                    return AppResources.LogbookFilter_Insulin;
                case LogBookFilterType.BloodPressure:
                    return AppResources.LogbookFilter_BloodPressure;
                case LogBookFilterType.Note:
                    return AppResources.LogbookFilter_Note;
                case LogBookFilterType.HealthState:
                    return AppResources.LogbookFilter_HealthState;
                case LogBookFilterType.Medication:
                    return AppResources.LogbookFilter_Medication;
                case LogBookFilterType.Weight:
                    return AppResources.LogbookFilter_Weight;
                // Reached by any value that has no case above, such as an integer cast to the enum
                // outside its named members.
                default:
                    return null;
            }
        }
    }

}
