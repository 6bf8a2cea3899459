namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Works out how much insulin from an earlier recommendation is still active.
    /// </summary>
    public interface IActiveCalculator
    {
        double ActiveFrom(BolusCalculatorAdviceInput currentRecord, BolusCalculatorAdviceOutput recommendation);
    }
}
