using System;
using System.Collections.Generic;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Abstract command state.
    /// Provides the common functionality for write & receive an PDU data
    /// which is logically an RPC.
    /// </summary>
    public abstract class AbstractCommandState : AbstractRPCState
    {
        /// <summary>
        /// Reasons passed to OnCommandExecutionFailed.
        /// </summary>
        protected enum FailedCmdErrorCodes
        {
            Disconnected,
            WriteFailed,
            NotificationError
        };

        private IList<byte[]> PudPacketList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the command data.
        /// </summary>
        /// <value>The command data.</value>
        protected RPCData CmdData
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Telvimex.BLELib.Profile.Core.RPC.AbstractCommandState"/> class.
        /// </summary>
        /// <param name="mgr">MGR.</param>
        /// <param name="cmd">Cmd.</param>
        protected AbstractCommandState(RPCStateManager mgr, RPCData cmd) : base (mgr)
        {
            CmdData = cmd;
        }

        /// <summary>
        /// Execute this instance.
        /// </summary>
        public override void Execute()
        {
            if (CmdData != null)
            {
                PudPacketList = BufferGenerator.GeneratePduPacket(CmdData);

                WriteMultiPudCommand();

            }
        }

        /// <summary>
        /// Writes the multi pud command.
        /// </summary>
        private void WriteMultiPudCommand()
        {
            if (PudPacketList != null && PudPacketList.Count > 0)
            {
                // Each packet gets two synchronous write attempts before the command fails.
                int retryCount = 0;
                do
                {
                    if (WriteToRCCPCharacterisitc(PudPacketList[0]))
                    {
                        PudPacketList.RemoveAt(0);
                        break;
                    }

                    retryCount++;
                }
                while (retryCount < 2);

                // retryCount reaches 2 only when both attempts failed; a successful write breaks
                // out earlier.
                if (retryCount == 2)
                {
                    OnCommandExecutionFailed(FailedCmdErrorCodes.WriteFailed, -1);
                }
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
            Guid uuid = BleUuid.RPC.Characteristic.RpcCommandControl;
            if (uuid.Equals(chId))
            {
                // Successful completion sends the next PDU; when the list is empty nothing more is
                // written and the state waits for the response.
                if (0 == status)
                {
                    WriteMultiPudCommand();
                }
                else
                {
                    OnCommandExecutionFailed(FailedCmdErrorCodes.WriteFailed, status);
                }
            }
        }

        /// <summary>
        /// Handles our base class telling us that an error has occurred while sending the specified command.
        /// MUST be overriden by derived classes
        /// </summary>
        /// <param name="ec">Reason for failure.</param>
        /// <param name="errorCode">Error code.</param>
        protected abstract void OnCommandExecutionFailed(FailedCmdErrorCodes ec, int errorCode);

        /// <summary>
        /// Ons the disconnected.
        /// Tell our derived classes that this command failed when we got a disconnect
        /// event from the device.
        /// </summary>
        public override void OnDisconnected()
        {
            // Derived classes are told about the failure before the base moves to not-connected.
            OnCommandExecutionFailed(FailedCmdErrorCodes.Disconnected, -1);
            base.OnDisconnected();
        }
    }
}
