/*
 * Base for processors that run one BLE request against a service and report the outcome once
 * through a single response callback. Subclasses attach their service handlers in Init, detach
 * them in UnInit, and call RiseRequestCompleted with Success or Failure. A disconnect detaches the
 * handlers and reports Failure.
 */
using System;

namespace Telvimex.BLELib.Profile.Core
{
    public abstract class AbstractRequestProcessor : IRequestProcessor
    {
        /// <summary>
        /// Assigned rather than added to, so only the delegate from the latest SetResponseDelegate
        /// call receives completions.
        /// </summary>
        private event EventHandler<ExecuterResponseEventArgs> ExecuterResponseDelegate;

        protected IService Service { get; set; }
        protected BleRequest RequestCmd { get; set; }

        protected AbstractRequestProcessor(BleRequest request, IService service)
        {
            Service = service;
            RequestCmd = request;
        }
        
        protected abstract void Init();
        protected abstract void UnInit();

        public abstract void ExecuteRequest();
        
        public virtual void HandleDisconnect()
        {
            // Detaching first means a late service reply cannot raise a second completion after
            // this Failure.
            UnInit();
            var status = new ExecuterResponseEventArgs()
            {
                ResponseData = null,
                RequestType = RequestCmd.GetRequestType(),
                Status = ExecuterResponseEventArgs.Failure
            };     
            RiseRequestCompleted(status);
        }
 
        public void RiseRequestCompleted(ExecuterResponseEventArgs eventArgs)
        {
            if (ExecuterResponseDelegate != null)
            {
                ExecuterResponseDelegate(this, eventArgs);
            }
        }

        public void SetResponseDelegate(EventHandler<ExecuterResponseEventArgs> del)
        {
            if (del == null)
            {
                del = ((sender, args) =>
                {

                });
            }

            ExecuterResponseDelegate = del;
        }
    }
}
