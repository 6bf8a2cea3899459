/*
 * Completion record raised by every request processor, holding the request type, optional response
 * data, and a Status of 0 for Success or -1 for Failure.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class ExecuterResponseEventArgs
    {
        public const int Success = 0;
        public const int Failure = -1;

        public BleRequest.Type RequestType;

        public IData ResponseData { get; set; }

        public int Status { get; set; }

        public ExecuterResponseEventArgs()
        {
        }
    }
}
