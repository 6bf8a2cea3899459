namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Codes of the RPC frames the meter answers with: every command is answered by the command
    /// response frame, a failure by the error response frame.
    /// </summary>
    public enum OpCode : uint
    {
        Change_Unit_Response = RpcConstants.RpcCommandResponse,
        Challenge_Response = RpcConstants.RpcCommandResponse,
        P3_ConnectDisconnect_Response = RpcConstants.RpcCommandResponse,
        Error_Response = RpcConstants.RpcErrorResponse
    }

    /// <summary>
    /// Argument types of the time offset reply.
    /// </summary>
    public static class RPCConstant
    {
        public const int DateTimeArgType = RpcConstants.ArgType.MdcAttrTimeStampAbs;
        public const int TimeOffsetArgType = RpcConstants.ArgType.RpcArgTypeInt32;
        public const int TimeFaultArgType = RpcConstants.ArgType.RpcArgTypeOperationalState;
    }
}
