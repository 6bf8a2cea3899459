/*
 * Carries a challenge as a raw byte array in response data.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class RPCChallengeResponse : IData
    {
        public byte[] ChallengeBytes { get; set; }
    }
}
