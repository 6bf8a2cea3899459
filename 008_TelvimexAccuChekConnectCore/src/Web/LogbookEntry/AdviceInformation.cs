/*
 * Groups the parts of one bolus advice: the correction, meal and total boluses, the advised
 * carbohydrates, the advice type and an optional FMDBA meal type. Each part is set on its own and
 * stays null until it is set. The advice type switches between the cc and fmdba qualifiers. The
 * meal type maps FixedMeal values to qualifiers, or to null. Nothing ties the advice type and the
 * meal type together, so a caller that marks advice as fmdba must set the meal type with a
 * separate call.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.LogbookEntry
{
    public class AdviceInformation
    {
        private BGCorrectBolus _bgCorrectBolus;
        private MealCorrectionBolus _mealCorrectionBolus;
        private TotalAdvicedBolus _totalAdvicedBolus;
        private AdvicedCarbohydrates _advicedCarbohydrates;
        /// <summary>
        /// Starts as the cc qualifier, so an object on which SetBolusAdviceType is never called
        /// reports cc.
        /// </summary>
        private e_ResultQualifier _bolusAdviceType = e_ResultQualifier.cdfresqadvicetypecc;
        /// <summary>
        /// Null both before any meal type is set and after NoMeal is set.
        /// </summary>
        private e_ResultQualifier? _fmdbaMealType;

        public virtual BGCorrectBolus GetBgCorrectBolus()
        {
            return _bgCorrectBolus;
        }

        public void SetBolusAdviceType(bool isFmdba)
        {
            if (isFmdba)
            {
                _bolusAdviceType = e_ResultQualifier.cdfresqadvicetypefmdba;
            }
            else
            {
                _bolusAdviceType = e_ResultQualifier.cdfresqadvicetypecc;
            }
        }

        public e_ResultQualifier GetBolusAdviceType()
        {
            return _bolusAdviceType;
        }

        /// <summary>
        /// NoMeal clears the stored qualifier instead of mapping it. Any other unlisted FixedMeal
        /// value, such as one cast from a stray integer, throws ArgumentException and leaves the
        /// previous value in place.
        /// </summary>
        public void SetFmdbaMealType(FixedMeal fmdbaMealType)
        {
            switch (fmdbaMealType)
            {
                case FixedMeal.Breakfast:
                    _fmdbaMealType = e_ResultQualifier.cdfresqadvicefmdbamealbreakfast;
                    break;
                case FixedMeal.Lunch:
                    _fmdbaMealType = e_ResultQualifier.cdfresqadvicefmdbameallunch;
                    break;
                case FixedMeal.Dinner:
                    _fmdbaMealType = e_ResultQualifier.cdfresqadvicefmdbamealdinner;
                    break;
                case FixedMeal.Snack:
                    _fmdbaMealType = e_ResultQualifier.cdfresqadvicefmdbamealsnack;
                    break;
                case FixedMeal.NoMeal:
                    _fmdbaMealType = null;
                    break;
                default:
                    throw new ArgumentException("Unexpected Fixed Meal Type");
            }
        }

        public e_ResultQualifier? GetFmdbaMealType()
        {
            return _fmdbaMealType;
        }

        /// <summary>
        /// Replaces any earlier value, and null is stored as given.
        /// </summary>
        public virtual void SetBgCorrectBolus(BGCorrectBolus bgCorrectBouls)
        {
            _bgCorrectBolus = bgCorrectBouls;
        }

        public virtual MealCorrectionBolus GetMealCorrectionBolus()
        {
            return _mealCorrectionBolus;
        }

        public virtual void SetMealCorrectionBolus(MealCorrectionBolus mealCorrectionBolus)
        {
            _mealCorrectionBolus = mealCorrectionBolus;
        }

        public virtual TotalAdvicedBolus GetTotalAdvicedBolus()
        {
            return _totalAdvicedBolus;
        }

        public virtual void SetTotalAdvicedBolus(TotalAdvicedBolus totalAdvicedBolus)
        {
            _totalAdvicedBolus = totalAdvicedBolus;
        }

        public virtual AdvicedCarbohydrates GetAdvicedCarbohydrates()
        {
            return _advicedCarbohydrates;
        }

        public virtual void SetAdvicedCarbohydrates(AdvicedCarbohydrates advicedCarbohydrates)
        {
            _advicedCarbohydrates = advicedCarbohydrates;
        }
    }
}
