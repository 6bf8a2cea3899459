using System;
using System.Collections.Generic;
using Telvimex.BLELib.Gatt.Core;
using Telvimex.BLELib.Utility.Core;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Parser;

namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Request authentication state.
    /// Used to get the challenge from the device, which is later signed.
    /// </summary>
    public class RequestAuthenticationState : AuthenticatingState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Telvimex.BLELib.Profile.Core.RPC.RequestAuthenticationState"/> class.
        /// </summary>
        /// <param name="manager">State Manager.</param>
        public RequestAuthenticationState(RPCStateManager manager) : base(manager)
        {

        }

        /// <summary>
        /// Execute this instance.
        /// </summary>
        public override void Execute()
        {
            byte[] authCmdReqBuffer = BufferGenerator.GenerateSinglePduPacket(new AuthenticationReqCmd());
            if (authCmdReqBuffer == null)
            {
                SignalAuthenticationFailed();
            }
            else
            {
                // write request authorization command on the RCCP characteristic.
                WriteToRCCPCharacterisitc(authCmdReqBuffer);
            }
        }

        /// <summary>
        /// Ons the rpc packet received.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="status">If set to <c>true</c> status.</param>
        override public void OnRpcPacketReceived(byte[] buffer, bool status)
        {
            if (status)
            {
                // Error responses are checked first because the challenge parser would otherwise
                // be given an error frame.
                if (IsErrorResponse(buffer))
                {
                    var parser = new ErrorResponseParser();

                    // The error contents are parsed but not reported; listeners get only a generic
                    // failure.
                    var errorResponse = parser.Parse(buffer);
                     
                    SignalAuthenticationFailed();
                }
                else
                {
                    var parser = new RPCChallengeResponseParser();
                    var challenge = parser.Parse(buffer) as RPCChallengeResponse;

                    if (challenge != null)
                    {
                        MoveToSignedChallengeState(challenge.ChallengeBytes);
                    }
                    else
                    {
                        SignalAuthenticationFailed();
                    }
                }
            }
        }

        /// <summary>
        /// Ons the write complete.
        /// </summary>
        /// <param name="status">Status.</param>
        /// <param name="chId">Ch identifier.</param>
        override public void OnWriteComplete(int status, Guid chId)
        {
            // Only a failed write to the control characteristic aborts; successful writes wait for
            // the notification.
            Guid uuid = BleUuid.RPC.Characteristic.RpcCommandControl;
            if (uuid.Equals(chId) && 0 != status)
            {
                SignalAuthenticationFailed();
            }
        }

        /// <summary>
        /// Moves to signed challenge state.
        /// </summary>
        /// <param name="challenge">Challenge.</param>
        void MoveToSignedChallengeState(byte[] challenge)
        {
            StateManager.ChangeState(new SendSignedChallengeState(StateManager, challenge));
        }
    }

    /// <summary>
    /// Authentication request command.
    /// </summary>
    public class AuthenticationReqCmd : RPCData
    {
        /// <summary>
        /// Initializes a new instance of the AuthenticationRequestCommand class.
        /// </summary>
        public AuthenticationReqCmd()
        {
            // Authentication request command: opcode 0x8301 with one argument of type 3 holding
            // bytes 00 03.
            Code = RpcConstants.RpcCmdAuthReq;

            var argument = new RPCArgument(RpcConstants.ArgType.RpcArgTypeUinit16, new byte[] { 0x00, 0x03 });

            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(argument);
        }
    }
}
