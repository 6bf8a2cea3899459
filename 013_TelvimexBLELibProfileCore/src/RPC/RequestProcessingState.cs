using System;
using Telvimex.BLELib.Utility.Core;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Parser;

namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// When in this state, a command is ready to be executed
    /// </summary>
    public class RequestProcessingState : AbstractCommandState
    {
        /// <summary>
        /// Counts re-sends of the whole command; with three allowed, up to four attempts are made
        /// before failing.
        /// </summary>
        private int _retries;

        private const int MaxRetriesAllowed = 3;

        /// <summary>
        /// Gets or sets the parser.
        /// </summary>
        /// <value>The parser.</value>
        protected IParser Parser
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the command.
        /// </summary>
        /// <value>The type of the command.</value>
        protected RPCCommandType CmdType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestProcessingState"/> class.
        /// </summary>
        /// <param name="manager">Manager.</param>
        /// <param name="data">Data.</param>
        /// <param name="parser">Parser.</param>
        public RequestProcessingState(RPCStateManager manager, RPCData data, IParser parser, RPCCommandType cmdType)
            : base(manager, data)
        {
            Parser = parser;
            CmdType = cmdType;
        }

        /// <summary>
        /// Handles our base class telling us that an error has occurred while requesting the specified command.
        /// </summary>
        /// <param name="ec">Reason for failure.</param>
        protected override void OnCommandExecutionFailed(FailedCmdErrorCodes ec, int errorCode)
        {
            // On disconnect the state drops to not-connected, but OnCommandResponse then moves it
            // to AuthenticatedState.
            if (ec == FailedCmdErrorCodes.Disconnected)
            {
                MoveToNotConnectedState();
            }

            OnCommandResponse(null);
        }

        /// <summary>
        /// Handles the command failed.
        /// </summary>
        /// <param name="response">Response.</param>
        private void HandledCommandFailed(IData response)
        {
            OnCommandResponse(response);
        }

        /// <summary>
        /// Handles the parsing failed.
        /// </summary>
        private void HandledParsingFailed()
        {
            OnCommandResponse(null);
        }

        /// <summary>
        /// Ons the command response.
        /// </summary>
        /// <param name="response">Response.</param>
        private void OnCommandResponse(IData response)
        {
            // Null means a generic failure, ErrorResponse carries the device's code, any other
            // IData is the result.
            RpcErrorCode errorCode = RpcErrorCode.NoError;
            IData data = null;

            if (response == null)
            {
                errorCode = RpcErrorCode.UnknowError;
            }
            else if (response.GetType() == typeof(ErrorResponse))
            {
                errorCode = (RpcErrorCode)(ushort)((ErrorResponse)response).ErrorCode;
            }
            else
            {
                data = response;
            }

            var eventArgs = new RPCResponseEventArgs
            {
                ReponseData = data,
                ErrorCode = errorCode,
                CmdType = CmdType
            };

            // The state is changed back before the event is raised so a listener can issue its
            // next command at once.
            StateManager.ChangeState(new AuthenticatedState(StateManager));
            StateManager.CurrentService.RiseRpcResponseReceivedEvent(this, eventArgs);
        }

        /// <summary>
        /// Ons the rpc packet received.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="status">If set to <c>true</c> status.</param>
        public override void OnRpcPacketReceived(byte[] buffer, bool status)
        {
            if (status)
            {
                // if current parser is not the error response parser and buffer holds the error opcode, parse it as an error response.
                if (Parser.GetType() != typeof(ErrorResponseParser) &&
                    IsErrorResponse(buffer))
                {
                    var response = new global::Telvimex.BLELib.Profile.Core.ErrorResponseParser().Parse(buffer) as ErrorResponse;

                    RetryOrFailIfRetriesExpired(() => 
                    {
                        HandledCommandFailed(response);
                    });
                }
                else
                {
                    var response = Parser.Parse(buffer);

                    if (response != null)
                    {
                        OnCommandResponse(response);
                    }
                    else
                    {
                        RetryOrFailIfRetriesExpired(HandledParsingFailed);
                    }
                }
            }
        }

        /// <summary>
        /// Retries the or fail if retries expired.
        /// </summary>
        /// <param name="failureAction">Failure action.</param>
        private void RetryOrFailIfRetriesExpired(Action failureAction)
        {
            if (_retries >= MaxRetriesAllowed)
            {
                failureAction();
            }
            else
            {
                _retries++;
                // Execute regenerates the packets from CmdData, so a retry re-sends the full
                // command.
                Execute();
            }
        }
    }
}
