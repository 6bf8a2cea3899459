using System;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Constants used in the remote procedure call operations.
    /// </summary>
    public static class RpcConstants
    {
        /// Maximum value in a RPC packet.
        ///  
        public const int MaxBytesPerRpcPacket = 18;

        /// Argument Type size in bytes.
        ///  
        public const int ArgTypeSize = 2;

        /// Argument Length size in bytes.
        ///  
        public const int ArgLengthSize = 2;

        /// Command Field size in bytes.
        ///  
        public const int CmdFieldSize = 2;

        /// CRC field size in bytes.
        ///  
        public const int CrcFieldSize = 2;

        /// Size of the RPC_ARG_TYPE_OPERATIONAL_STATE argument data in bytes.
        public const int RpcArgTypeOperationalStateSize = 2;

        /// The response for a command.
        public const UInt16 RpcCommandResponse = 0xF003;

        /// The response for an error.
        public const UInt16 RpcErrorResponse = 0xF004;

        /// The initial authentication request command.
        public const UInt16 RpcCmdAuthReq = 0x8301;

        /// The signed challenge.
        public const UInt16 RpcCmdAuthSignedChallenge = 0x8302;

        /// Read RPC_CMD_AUTO_RECORD
        public const UInt16 RpcCmdReadAutoSend = 0x538D;

        /// Read RPC_CMD_AUTO_SYNC
        public const UInt16 RpcCmdReadAutoSync = 0x538E;

        /// Read RPC_CMD_GM_UNITS
        public const UInt16 RpcCmdReadGmUnits = 0x5333;

        /// Set RPC_CMD_AUTO_RECORD
        public const UInt16 RpcCmdSetAutoSend = 0xC8D;

        /// Set RPC_CMD_AUTO_SYNC
        public const UInt16 RpcCmdSetAutoSync = 0xC8E;

        /// RPC_ROLE_IM
        public const UInt16 RpcRoleIm = 0x03;

        /// Read RPC_CMD_TIME_DATE_OFFSET
        public const UInt16 RpcCmdReadTimeOffset = 0x888F;

        /// Read RPC_CMD_GET_PATTERN_DETECTION_ENABLED
        public const UInt16 RpcCmdReadPatternDetectionStatus = 0x538F;

        /// Read RPC_CMD_GET_TARGET_RANGE_SET
        public const UInt16 RpcCmdReadTargetRangeSettings = 0x5390;

        /// Set RPC_CMD_SET_TARGET_RANGE_SET
        public const UInt16 RpcCmdSetTargetRangeSettings = 0xC90;

        /// Set RPC_CMD_SET_PATTERN_DETECTION_ENABLED
        public const UInt16 RpcCmdChangePatternDetectionStatus = 0xC8F;

        /// Read RPC_CMD_MANAGED_BASE_TIME_OFFSET
        public const UInt16 RpcCmdReadManagedBaseOffsetTime = 0x8891;
    
        /// <summary>
        /// Argument type codes that identify each argument in a packet.
        /// </summary>
        public static class ArgType
        {
            public const int RpcArgTypeEmpty = 0x01;
            public const int RpcArgTypeInt16 = 0x02;
            public const int RpcArgTypeUinit16 = 0x03;
            public const int RpcArgTypeUinit16Array = 0x04;
            public const int RpcArgTypeOperationalState = 0x10;
            public const int RpcArgTypeUint8Array = 0x11;
            public const int RpcArgTypeInt32 = 0x1C;

            /// MDC_ATTR_TIME_STAMP_ABS
            public const int MdcAttrTimeStampAbs = 0x990;

            /// RPC_ARG_TYPE_TARGET_RANGE
            public const int RpcArgTypeTargetRange = 0x0E;
        }

        /// Constants for the operational state of device features returned by the Get RPCs.
        public static class RpcOperationalState
        {
            /// Disable
            public const int Disable = 0;

            /// Enable
            public const int Enable = 1;

            /// N/A
            public const int NotAvailable = 2;
        }

        /// Status of the Target Range
        ///  
        public static class TargetRangeStatus
        {
            /// Target Range Status Off
            public const int RpcTargetRangeStatusOff = 0;

            /// Single Target Range Status
            public const int RpcTargetRangeStatusSingleRange = 1;

            /// After Meal Target Range Status 
            public const int RpcTargetRangeStatusBeforeAfterMealRanges = 2;
        }
    }

    /// <summary>
    /// The remote procedure call errors.
    /// </summary>
    public enum RpcErrorCode : ushort
    {
        /// <summary>
        /// DacpConnectedState compares a notification error code against NoError to decide success.
        /// </summary>
        NoError = 0x0000,
        BlockLength = 0x0002, /**< The RPC Command Request Block length field does not match the actual length of the request block. */
        InvalidParameters=0x0003, /**< A bad input paraemeter exists in the command. A possible cause is improper block formation.  */
        InvalidData=0x0004, /**< Invalid Data was received in the RPC Request payload. */
        UnrecognizedCmd=0x0005, /**< The specified command is not implemented. The original command did not exist or is from an unknown profile extension. */
        UnrecognizedFeature=0x0006, /**< The command is implemented but the requested feature is not supported by this device. */
        AbortedCmd=0x0007, /**< The meter doesn't have the ability to service any further RPC commands and is aborting the command. */
        HardwareError=0x0008, /**< A hardware error occurred in processing the command. */
        ApplicationError=0x0009, /**< The command could not be completed normally by the application.  An example would be the response to a command, like RPC_CMD_SET_AUTO_SYNC, when the user is in the Process Record screen. */
        SecurityError=0x000A, /**< The command is not permitted because the meter is in a secure state and the command is not permitted in secure state. */
        CommandTimeoutExceeded=0x000B, /**< A pending command timeout occurred.  This is generally because a response to a command could not be completed while a command response is pending. */
        /// <summary>
        /// 0x270f, outside the range of the other error codes.
        /// </summary>
        UnknowError=0x270f /**< Unknown error. */
    }
}
