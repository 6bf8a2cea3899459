/*
 * Event data pairing an RPC command type with its parsed response data and error code.
 */
using System;

namespace Telvimex.BLELib.Profile.Core
{
    public class RPCResponseEventArgs : EventArgs
    {
        public RPCCommandType CmdType { get; set; }
        public IData ReponseData { get; set; }
        public RpcErrorCode ErrorCode;
	}
}
