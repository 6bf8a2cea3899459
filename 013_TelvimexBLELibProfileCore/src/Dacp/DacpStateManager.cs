/*
 * Tracks which DACP state is current and moves between states on connection, setup and request
 * events. States call back into it through OnInitilized, OnInitilizationFailed and
 * OnRequestResponseReceived, and they reach characteristics through its RPCService. Initialized
 * hands out a task that setup completes with true or false. ChangeState always runs cleanUp on the
 * old state but never executes the new one, so callers that need the new state to act call execute
 * themselves.
 */
using System.Threading.Tasks;

namespace Telvimex.BLELib.Profile.Core.Dacp
{
    public class DacpStateManager
    {
        #region Class Variables

        public RPCService RPCService;
        /// <summary>
        /// Only one pending task exists at a time; Initialized completes the previous one with
        /// false before replacing it.
        /// </summary>
        TaskCompletionSource<bool> testSource;

        #endregion


        #region Ctors

        public DacpStateManager(RPCService service)
        {
            // The manager starts in the not connected state, so OnConnected must run before any
            // request is accepted.
            CurrentState = new DacpNotConnectedState(this);
            this.RPCService = service;
        }

        #endregion

        public void ChangeState(IState state)
        {
            CurrentState.cleanUp();
            CurrentState = state;
        }

        public IState CurrentState { get; private set; }

        public void OnInitilized()
        {
            // The checks compare exact types. A call in any other state leaves the state unchanged
            // but still completes the task with true.
            if (CurrentState.GetType() == typeof(DacpConnectedState))
            {
                ChangeState(new DacpReadyToProcessState(this));
            }
            if (testSource != null)
            {
                testSource.TrySetResult(true);
            }
        }

        public void OnInitilizationFailed()
        {
            // The state is left as it is, so DacpConnectedState stays current and StartRequest
            // then reports NotInitilaized.
            SignalTaskCompletionSource();
        }

        /// <summary>
        /// Failure completes the task with false, and TrySetResult ignores a task that is already
        /// completed.
        /// </summary>
        void SignalTaskCompletionSource()
        {
            if (testSource != null)
            {
                //Set the return value to false as setup failed
                testSource.TrySetResult(false);
            }
        }
        public Task<bool> Initialized()
        {
            //If there is any pending task then inform the caller that task failed
            SignalTaskCompletionSource();
            
            //Create the task completion source for new task, release the old task completion source
            testSource = new TaskCompletionSource<bool>();
            
            //Set the channles and start the setup process
            OnConnected();

            //return the new task.
            return testSource.Task;
        }

        public void OnConnected()
        {
            // Acts only from the not connected state; in any other state the call changes nothing.
            if (CurrentState.GetType() == typeof(DacpNotConnectedState))
            {
                ChangeState(new DacpConnectedState(this));
                CurrentState.execute();
            }
        }

        public virtual DacpRequestStatusCodes StartRequest(byte[] buffer)
        {
            // Only the ready state yields Success. For example, a second StartRequest while one is
            // still running returns BusyWithOtherComamnd and writes nothing.
            DacpRequestStatusCodes status = CheckErrorCode();
            if (status == DacpRequestStatusCodes.Success)
            {
                // move to commnad processing state
                DacpRequestProcessState reqProcState = new DacpRequestProcessState(this, buffer);
                ChangeState(reqProcState);
                CurrentState.execute();
            }
            return status;
        }

        protected DacpRequestStatusCodes CheckErrorCode()
        {
            DacpRequestStatusCodes result = DacpRequestStatusCodes.Success;

            if (CurrentState.GetType() == typeof(DacpReadyToProcessState))
            {
                result = DacpRequestStatusCodes.Success;
            }
            else if (CurrentState.GetType() == typeof(DacpNotConnectedState))
            {
                result = DacpRequestStatusCodes.NotConnected;
            }
            else if (CurrentState.GetType() == typeof(DacpConnectedState))
            {
                result = DacpRequestStatusCodes.NotInitilaized;
            }
            else if (CurrentState.GetType() == typeof(DacpRequestProcessState))
            {
                result = DacpRequestStatusCodes.BusyWithOtherComamnd;
            }

            return result;

        }


        public void OnRequestResponseReceived()
        {
            if (CurrentState.GetType() == typeof(DacpRequestProcessState))
            {
                ChangeState(new DacpReadyToProcessState(this));
            }
        }

        public void OnDisconnected()
        {
            SignalTaskCompletionSource();

            // The not connected state is left out, so a repeated disconnect does not rebuild the
            // same state.
            if ((CurrentState.GetType() == typeof(DacpRequestProcessState)) ||
                (CurrentState.GetType() == typeof(DacpReadyToProcessState)) ||
                (CurrentState.GetType() == typeof(DacpConnectedState)))
            {
                ChangeState(new DacpNotConnectedState(this));
            }
        }
    }
}
