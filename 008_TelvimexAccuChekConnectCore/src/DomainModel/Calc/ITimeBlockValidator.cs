namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Checks one time block's bolus advisor settings and reports the first problem.
    /// </summary>
    public interface ITimeBlockValidator
    {
        ValidationResult IsValid(Bg lower, Bg upper, decimal? carbRatioInsulin, Carb carbRatioCarb,
            decimal? insulinSensitivityInsulin, Bg insulinSensitivityBg);
    }
}
