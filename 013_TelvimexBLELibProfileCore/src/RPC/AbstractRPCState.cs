using System;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Abstract RPC State
    /// </summary>
    public abstract class AbstractRPCState : IRPCState
    {
        /// <summary>
        /// Execute this instance.
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Gets or sets the packet receiver.
        /// </summary>
        /// <value>The packet receiver.</value>
        private RpcPacketReceiver PacketReceiver { get; set; }

        /// <summary>
        /// Gets the state manager.
        /// </summary>
        /// <value>The state manager.</value>
        public RPCStateManager StateManager { get; private set; }

        /// <summary>
        /// Gets the RPC Service.
        /// </summary>
        /// <returns>The RPC service.</returns>
        protected RPCService GetRPCService()
        {
            RPCService rpcService = null;

            if (StateManager != null && StateManager.CurrentService != null)
            {
                rpcService = StateManager.CurrentService;
            }

            return rpcService;
        }

        /// <summary>
        /// Gets the RCCP characteristic.
        /// </summary>
        /// <returns>The RCCP characteristic.</returns>
        protected IGattCharacteristic GetRCCPCharacteristic()
        {
            IGattCharacteristic RCCPCharacteristic = null;

            if (StateManager != null && StateManager.CurrentService != null &&
                StateManager.CurrentService.GattService != null)
            {
                RCCPCharacteristic = StateManager.CurrentService.GattService.GetCharacteristic(BleUuid.RPC.Characteristic.RpcCommandControl);
            }

            return RCCPCharacteristic;
        }

        /// <summary>
        /// Writes to RCCP characterisitc.
        /// </summary>
        /// <returns><c>true</c>, if to RCCP characterisitc was written, <c>false</c> otherwise.</returns>
        /// <param name="buffer">Buffer.</param>
        protected bool WriteToRCCPCharacterisitc(byte[] buffer)
        {
            bool isSuccess = false;
            IGattCharacteristic characteristic = GetRCCPCharacteristic();

            if (characteristic != null)
            {
                isSuccess = characteristic.Write(buffer);
            }

            return isSuccess;
        }

        /// <summary>
        /// Init
        /// </summary>
        /// <param name="manger">RPC State Manager.</param>
        protected AbstractRPCState(RPCStateManager manger)
        {
            // Each state owns its own packet receiver, so fragments of a response are assembled
            // only within the state that issued the command.
            StateManager = manger;
            PacketReceiver = new RpcPacketReceiver();
            PacketReceiver.SetResponseListener(OnRpcPacketReceived);
        }

        /// <summary>
        /// Ons the disconnected.
        /// </summary>
        public virtual void OnDisconnected()
        {
            MoveToNotConnectedState();
        }

        /// <summary>
        /// Ons the notification received.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="status">Status.</param>
        /// <param name="chId">Ch identifier.</param>
        public virtual void OnNotificationReceived(byte[] buffer, int status, Guid chId)
        {
            // Notifications from other characteristics are ignored; a non-zero status is reported
            // as a failed packet with a null buffer.
            if (PacketReceiver != null)
            {
                Guid uuid = BleUuid.RPC.Characteristic.RpcCommandControl;
                if (uuid.Equals(chId))
                {
                    if (0 == status)
                    {
                        PacketReceiver.UpdateResponsePacket(buffer);
                    }
                    else
                    { // Notification error
                        OnRpcPacketReceived(null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Ons the write complete.
        /// </summary>
        /// <param name="status">Status.</param>
        /// <param name="chId">Ch identifier.</param>
        public virtual void OnWriteComplete(int status, Guid chId)
        {
        }

        /// <summary>
        /// Ons the rpc packet received.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="status">If set to <c>true</c> status.</param>
        public virtual void OnRpcPacketReceived(byte[] buffer, bool status)
        {
        }

        /// <summary>
        /// Determines whether this instance is error response the specified buffer.
        /// </summary>
        /// <returns><c>true</c> if this instance is error response the specified buffer; otherwise, <c>false</c>.</returns>
        /// <param name="buffer">Buffer.</param>
        public static bool IsErrorResponse(byte[] buffer)
        {
            // The first four bytes are read as a little-endian opcode; a buffer shorter than four
            // bytes is not counted as an error response.
            var reader = new ByteBufferReader(buffer, EndianType.LittleEndian);

            uint errorOpCode;

            // look for error opcode
            if (reader.ToUInt32(out errorOpCode) && errorOpCode == RpcConstants.RpcErrorResponse)
            {
                // The reader is left unclosed on this path, while the false path closes it.
                return true;
            }

            reader.Close();
            return false;
        }

        /// <summary>
        /// Moves to not connected state.
        /// </summary>
        protected void MoveToNotConnectedState()
        {
            // Replacing the state drops this state's packet receiver, so partial responses are
            // discarded.
            StateManager.ChangeState(new NotConnectedState(StateManager));
        }
    }
}
