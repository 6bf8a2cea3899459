namespace Telvimex.AccuChekConnect.Core.DomainModel.Units
{
    /// <summary>
    /// Unit carbohydrates are entered and shown in; every unit other than Grams is an exchange
    /// unit of a fixed number of grams (see Carb).
    /// </summary>
    public enum CarbUnit
    {
        Grams,
        BE,
        CE_112,
        CE_115,
        CE_120,
        BW,
        CB,
        KE,
        PTGL
    }
}
