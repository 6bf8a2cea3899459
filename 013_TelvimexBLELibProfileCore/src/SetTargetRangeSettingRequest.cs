/*
 * A set-target-range request whose constructor fixes its type to SetTargetRangeSettings. It adds a
 * status and three ranges as serialized DataMember properties, which stay at their defaults until
 * an object initializer fills them.
 */
using System.Runtime.Serialization;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Response;

namespace Telvimex.BLELib.Profile.Core
{
    [DataContract]
    public class SetTargetRangeSettingRequest:BleRequest
    {
        public SetTargetRangeSettingRequest()
            : base(Type.SetTargetRangeSettings)
        {
        }

        [DataMember]
        public TargetRangeStatus  Status { get; set; }
        [DataMember]
        public RPCTargetRange SingleRange { get;  set; }
        [DataMember]
        public RPCTargetRange BeforeMealRange { get;  set; }
        [DataMember]
        public RPCTargetRange AfterMealRange { get;  set; }
  }
}
