using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Parser;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Send signed challenge state.
    /// Used by Authentication process for writting the challenge response over RCCP.
    /// </summary>
    public class SendSignedChallengeState : AuthenticatingState
    {
        private byte[] _challengeBuff;

        /// <summary>
        /// Gets or sets the signed list of commands.
        /// </summary>
        /// <value>The signed list of commands.</value>
        protected IList<byte[]> SignedCmdList
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Telvimex.BLELib.Profile.Core.RPC.SendSignedChallengeState"/> class.
        /// </summary>
        /// <param name="manager">State Manager.</param>
        public SendSignedChallengeState(RPCStateManager manager) : base(manager)
        {
            _challengeBuff = null;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Telvimex.BLELib.Profile.Core.RPC.SendSignedChallengeState"/> class.
        /// </summary>
        /// <param name="manager">State Manager.</param>
        /// <param name="challenge">Challenge.</param>
        public SendSignedChallengeState(RPCStateManager manager, Byte[] challenge) : base(manager)
        {
            _challengeBuff = challenge;
        }

        /// <summary>
        /// Gets the signed CM dpud list.
        /// </summary>
        /// <returns>The signed CM dpud list.</returns>
        /// <param name="challengedBuffer">Challenged buffer.</param>
        protected static IList<byte[]> GetSignedCMDPudList(byte[] challengedBuffer)
        {
            // Without a signer or signature the list stays null and nothing is written, so
            // authentication waits for a response or disconnect.
            var signer = ConfigurationManager.Instance.RSASignProvider;

            IList<byte[]> signedResponse = null;

            if (signer != null)
            {
                var signature = signer.SignData(challengedBuffer);

                if (signature != null)
                {
                    signedResponse = BufferGenerator.GeneratePduPacket(new SignedResponseChallengeCmd(signature));
                }
            }

            return signedResponse;
        }

        public override void Execute()
        {
            SignedCmdList = GetSignedCMDPudList(_challengeBuff);
            WriteMultiPudCommand();
        }

        /// <summary>
        /// Writes the multi pud command.
        /// </summary>
        private void WriteMultiPudCommand()
        {
            // Sends one PDU per write; the next is sent only after the previous write completes.
            if (SignedCmdList != null && SignedCmdList.Count > 0)
            {
                WriteToRCCPCharacterisitc(SignedCmdList[0]);
                SignedCmdList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Ons the write complete.
        /// </summary>
        /// <param name="status">Status.</param>
        /// <param name="chId">Ch identifier.</param>
        public override void OnWriteComplete(int status, Guid chId)
        {
            base.OnWriteComplete(status, chId);

            if (0 == status)
            {
                // After each successful write the next packet goes out after 180 ms on a
                // background task, pacing multi-PDU writes to the device.
                Task.Factory.StartNew(() =>
                    {
                        Task.Delay(180).Wait();
                        WriteMultiPudCommand();
                    });
            }
            else
            {
                SignalAuthenticationFailed();
            }
        }

        /// <summary>
        /// Ons the rpc packet received.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="status">If set to <c>true</c> status.</param>
        public override void OnRpcPacketReceived(byte[] buffer, bool status)
        {
            // Drops any packets not yet sent so no more writes follow once the device has
            // answered.
            SignedCmdList.Clear();
            base.OnRpcPacketReceived(buffer, status);

            int errorCode = -1;
            if (status)
            {
                var parser = new ErrorResponseParser();
                var response = parser.Parse(buffer) as ErrorResponse;

                if (response != null)
                {
                    errorCode = response.ErrorCode;
                }
            }

            // Only an explicit error response with code 0 counts as success; a parse failure
            // leaves -1 and fails.
            if (errorCode == 0)
            {
                SignalAuthenticationSuccess();
            }
            else
            {
                SignalAuthenticationFailed();
            }
        }       
    }
}
