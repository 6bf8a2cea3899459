namespace Telvimex.BLELib.Profile.Core {
    /// <summary>
    /// Pairs a request type with its decoded payload. Data may be null or an ErrorResponse
    /// depending on the caller.
    /// </summary>
    public class BleResponse {
        public IData Data;
        public BleRequest.Type RequestType { get; set; }
        public bool IsSuccess { get; set; }
        /* status code is 0 for SUCCESS, else some error code */

        public BleResponse() {}

        public BleResponse(BleRequest.Type type, IData data, int status) {
          RequestType = type;
          Data = data;
          // Only status 0 counts as success. Any nonzero code sets IsSuccess to false and is not
          // kept.
          IsSuccess = status == 0;
        }
    }
}
