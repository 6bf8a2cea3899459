/*
 * Tracks the meal time service through four states: not connected, connected while notifications
 * are enabled, ready, and processing a request. OnConnected, OnInitilized, StartRequest,
 * OnRequestResponseReceived and OnDisconnected each move between states only from the expected
 * one. ChangeState runs the outgoing state's cleanUp before switching. Initialized returns a task
 * that completes with true when notification setup succeeds. It completes with false when setup
 * fails, when the device disconnects, or when a newer Initialized call replaces it.
 */
namespace Telvimex.BLELib.Profile.Core
{
    using System.Threading.Tasks;

    public class MealTimeStateManager
    {
        public RPCService RpcService;

        /// <summary>
        /// Pending result of the latest Initialized call; TrySetResult lets later signals on an
        /// already completed task pass without effect.
        /// </summary>
        private TaskCompletionSource<bool> testSource;

        public MealTimeStateManager(RPCService service)
        {
            CurrentState = new MealTimeNotConnectedState(this);
            RpcService = service;
        }

        public void ChangeState(IState state)
        {
            CurrentState.cleanUp();

            CurrentState = state;
        }

        public IState CurrentState { get; private set; }

        public void OnInitilized()
        {
            if (CurrentState.GetType() == typeof(MealTimeConnectedState))
            {
                ChangeState(new MealTimeReadyToProcessState(this));
                CurrentState.execute();
            }

            // The result is signaled whatever the current state, so a waiting caller learns of
            // success even when no state change happened.
            if (testSource != null)
            {
                testSource.TrySetResult(true);
            }
        }

        private void SignalTaskCompletionSource()
        {
            if (testSource != null)
            {
                // TrySetResult sets false and ignores a task that has
                // already completed.
                testSource.TrySetResult(false);
            }
        }

        public void OnInitilizationFailed()
        {

            SignalTaskCompletionSource();
        }

        public void OnConnected()
        {
            if (CurrentState.GetType() == typeof(MealTimeNotConnectedState))
            {
                ChangeState(new MealTimeConnectedState(this));
                CurrentState.execute();
            }
        }

        /// <summary>
        /// Any earlier waiter gets false first. If the manager is not in the not-connected state,
        /// OnConnected changes nothing, and the returned task stays pending until a later success,
        /// failure or disconnect signal.
        /// </summary>
        public Task<bool> Initialized()
        {
            SignalTaskCompletionSource();
            testSource = new TaskCompletionSource<bool>();
            OnConnected();
            return testSource.Task;
        }

        /// <summary>
        /// Only on Success is the request state entered and the bytes written; otherwise the status
        /// explains why the request was refused.
        /// </summary>
        virtual public RacpRequestStatusCodes StartRequest(byte[] buffer)
        {
            RacpRequestStatusCodes status = CheckErrorCode();

            if (status == RacpRequestStatusCodes.Success)
            {
                IState newCmd = new MealTimeRequestProcessState(this, buffer);
                ChangeState(newCmd);
                CurrentState.execute();
            }
            return status;
        }

        /// <summary>
        /// Maps the exact type of the current state to a status; a state type not listed here keeps
        /// the default Success.
        /// </summary>
        protected RacpRequestStatusCodes CheckErrorCode()
        {
            RacpRequestStatusCodes status = RacpRequestStatusCodes.Success;
            if (CurrentState.GetType() == typeof(MealTimeReadyToProcessState))
            {
                status = RacpRequestStatusCodes.Success;
            }
            else if (CurrentState.GetType() == typeof(MealTimeNotConnectedState))
            {
                status = RacpRequestStatusCodes.NotConnected;
            }
            else if (CurrentState.GetType() == typeof(MealTimeConnectedState))
            {
                status = RacpRequestStatusCodes.NotInitilaized;
            }
            else if (CurrentState.GetType() == typeof(MealTimeRequestProcessState))
            {
                status = RacpRequestStatusCodes.BusyWithOtherComamnd;
            }

            return status;
        }

        public void OnRequestResponseReceived()
        {
            if (CurrentState.GetType() == typeof(MealTimeRequestProcessState))
            {
                ChangeState(new MealTimeReadyToProcessState(this));
            }
        }

        /// <summary>
        /// The pending initialization fails first; a manager already in the not-connected state is
        /// left as it is.
        /// </summary>
        public void OnDisconnected()
        {
            SignalTaskCompletionSource();

            if (CurrentState.GetType() == typeof(MealTimeRequestProcessState) ||
                CurrentState.GetType() == typeof(MealTimeReadyToProcessState) ||
                CurrentState.GetType() == typeof(MealTimeConnectedState))
            {
                ChangeState(new MealTimeNotConnectedState(this));
            }
        }
    }
}
