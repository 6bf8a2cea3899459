/*
 * Inclusive insulin dose limits as decimals, from 0 up to 9999 / 100, which is 99.99.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    public static class InsulinRanges
    {
        public static readonly decimal DoseUpperBound = 9999 / 100M;
        public static readonly decimal DoseLowerBound = 0M; //0.00
    }
}
