/*
 * Stages of pairing, from in progress through paired, failed and unpaired.
 */
namespace Telvimex.BLELib.Gatt
{
    public enum PairStatus
    {
        Pairing,
        Paired,
        PairingFailed,
        UnPaired,
    }
}
