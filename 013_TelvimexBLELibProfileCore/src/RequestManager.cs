/*
 * Runs one device's list of BleRequest one at a time and collects a BleResponse for each.
 * StartProcessing takes the list, puts an Authenticate request first when RPC needs it, and
 * dispatches the head. Each processor's completion lands in HandleBleResponse, which records the
 * result and queues the next request on a task. When the list runs out, or a disconnect drains it,
 * the collected responses go on a separate task to the delegate set with SetResponseDelegate, and
 * UnInit clears the processing state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
	public class RequestManager
	{
		private IProfile CurrentProfile;
		/// <summary>
		/// The request being executed; its type labels the response that HandleBleResponse records.
		/// </summary>
		private BleRequest mRequest;
		private AbstractRequestProcessor currentProcessor;
		/// <summary>
		/// Pending requests. This refers to the caller's list, so removing or inserting here
		/// changes that list.
		/// </summary>
		private IList<BleRequest> request;
		private object  requestLock = new object();
		/// <summary>
		/// Replaced by a new list at each StartProcessing, so a list already handed to the delegate
		/// is not touched by the next run.
		/// </summary>
		private IList<BleResponse> responseList = new List<BleResponse>();
		
		public delegate void RequestManagerRespnseDelegate(RequestManager manager,IProfile profile,IList<BleResponse> responselist);
		
		public RequestManagerRespnseDelegate BleResponseDelegate;

		public bool IsProcessing{get;protected set;}

		public RequestManager(IProfile meter)
		{
			CurrentProfile = meter;
		}
		
		public void SetResponseDelegate(RequestManagerRespnseDelegate del)
		{
			this.BleResponseDelegate = del;
		}
		
		public BleRequest GetBleRequest()
		{
			return mRequest;
		}

		public bool StartProcessing(IList<BleRequest> _request)
		{
			// Rejects a start while busy and rejects null or empty lists. It returns true once the
			// first request has been dispatched or recorded as failed.
			if (!IsProcessing && _request != null && _request.Count > 0 && CurrentProfile != null)
			{
				responseList = new List<BleResponse>();
				request=_request;
				IsProcessing = true;
				DoRpcCheck();
				ProcessRequest();
				return true;
			}
			return false;
		}

		private void DoRpcCheck()
		{
			var rpcService = CurrentProfile.GetService(BleUuid.RPC.Service) as RPCService;
			// Applies only when the profile has an RPC service that is not yet authenticated. A
			// list holding any RPC-group request then gains an Authenticate request at index 0,
			// ahead of everything else.
			if (rpcService != null && !rpcService.IsAuthenticated)
			{
				var isrpcreq = false;
				foreach (var requ in request)
				{
					if (requ.GetGroupType() == RequestTypeGroup.RPC)
					{
						isrpcreq = true;
						break;
					}
				}
				if (isrpcreq)
				{
					request.Insert(0, new BleRequest(BleRequest.Type.Authenticate));
				}
			}
		}


		void ProcessRequest()
		{
			// requestLock stops two ProcessRequest tasks from taking the head of the queue at
			// once.
			lock (requestLock)
			{
				if(request.Count>0)
				{
					mRequest=GetFirstRequest();
					currentProcessor=GetRequestProcessor(mRequest,CurrentProfile);
					// A missing service or a device that is no longer connected is recorded
					// through HandleBleResponse as a Status -1 response with no data, the same way
					// as a processor result.
					if(currentProcessor!=null && CurrentProfile.GattDevice.State==DeviceState.Connected)
					{
						currentProcessor.SetResponseDelegate(HandleBleResponse);
						currentProcessor.ExecuteRequest();
					}
					else
					{
						HandleBleResponse(this,new ExecuterResponseEventArgs()
						{
							RequestType = mRequest.GetRequestType(),
							ResponseData = null,
							Status = -1
						});
					}
				}
			}
		}
		private BleRequest GetFirstRequest()
		{
			BleRequest request = null;
			if(this.request.Count > 0)
			{
				request = this.request[0];
				this.request.RemoveAt(0);
			}
			return request;
		}
		
		public void HandleDisconnect()
		{
			// If requests are still queued, the running processor is told first. Each remaining
			// non-Disconnect request is then recorded as a -1 response, and the collected list is
			// delivered. An empty queue only resets state, without calling the delegate.
			if(this.request != null && this.request.Count > 0)
			{
				if(currentProcessor!=null)
					currentProcessor.HandleDisconnect();
				while(this.request.Count > 0)
				{
					var request = GetFirstRequest();
                    if (request != null && request.GetRequestType() != BleRequest.Type.Disconnect)
						responseList.Add(new BleResponse(request.GetRequestType(),null,-1));
				}

				this.request.Clear();
				SignalRequestComplete();
			}
			else
				UnInit();
		}
		
		private void UnInit()
		{
			IsProcessing=false;
			currentProcessor=null;
			if (request != null)
				request.Clear();
		}

		private void SignalRequestComplete()
		{
			if (this.BleResponseDelegate != null)
			{
				// Locals are captured before UnInit runs, so the task receives this run's profile
				// and response list.
				var firstparam = this;
				var secondParm = this.CurrentProfile;
				var thridParam = responseList;
				Task.Factory.StartNew(() =>
				{
					this.BleResponseDelegate(firstparam,secondParm,thridParam);
				});
				UnInit();
			}
		}

		bool IsConnected
		{
			get { return this.CurrentProfile != null && this.CurrentProfile.GattDevice != null &&
						  this.CurrentProfile.GattDevice.State == DeviceState.Connected; }
		}

		void HandleBleResponse(object sender, ExecuterResponseEventArgs e)
		{
			// Disconnect requests leave no entry, so the delivered list can be shorter than the
			// request list. The recorded type comes from mRequest, not from the event.
			if (e.RequestType != BleRequest.Type.Disconnect)
				responseList.Add(new BleResponse(mRequest.GetRequestType(), e.ResponseData, e.Status));

			
			// Further requests are dispatched, and completion is signalled, only while the device
			// reports Connected.
			if(IsConnected)
			{
				if (request.Count > 0)
				{
					// The next request starts on a new task, so this callback returns without
					// waiting for it.
					Task.Factory.StartNew(() =>
					{
						ProcessRequest();
					});
				}
				else
				{
					SignalRequestComplete();
				}
				
			}
		}
		
		/// <summary>
		/// Chooses a processor by request group and the service it needs. DIS uses the DIS service,
		/// and RACP uses the glucose service, with GetAllRecords getting its own processor. RPC,
		/// DACP and battery status use the RPC service, and DACP and battery also require specific
		/// characteristics. Returns null when nothing matches.
		/// </summary>
		private static AbstractRequestProcessor GetRequestProcessor(BleRequest pRequest, IProfile profile)
		{
			AbstractRequestProcessor processor = null;
			if (pRequest != null && profile != null)
			{
				if (pRequest.GetGroupType() == RequestTypeGroup.DIS)
				{
					var service = profile.GetService(BleUuid.DIS.Service);
					if (service != null)
					{
						processor = new DisRequestProcessor(pRequest, service);
					}
				}
				else if(pRequest.GetGroupType() == RequestTypeGroup.RPC)
				{
					var service = profile.GetService(BleUuid.RPC.Service);
					if (service != null)
					{
						processor = new RpcRequestProcessor(pRequest, service);
					}
				}
				else if (pRequest.GetGroupType() == RequestTypeGroup.RACP)
				{
					var service = profile.GetService(BleUuid.Glucose.Service);
					if (service!=null)
					{
						if(pRequest.GetRequestType()==BleRequest.Type.GetAllRecords)
							processor = new RacpGetAllRequestProcessor(pRequest, service);
						else
							processor = new RacpProcessor(pRequest, service);
					}
				}
				else if(pRequest.GetGroupType()==RequestTypeGroup.DACP)
				{
					var service = profile.GetService(BleUuid.RPC.Service);
					if (service!=null)
					{
						if(service.GetCharacteristics(BleUuid.RPC.Characteristic.DeviceAnalysisControlPoint)!=null &&
						   service.GetCharacteristics(BleUuid.RPC.Characteristic.StoredErrorData)!=null)
							processor=new DacpRquestProcessor(pRequest,service);
					}
				}
				else if(pRequest.GetGroupType()==RequestTypeGroup.BATTERY_STATUS)
				{
					var service = profile.GetService(BleUuid.RPC.Service);
					if(service != null && service.GetCharacteristics(BleUuid.RPC.Characteristic.BatteryStatus) != null)
						processor = new BatteryStatusRequestProcessor(pRequest,service);
				}
			}
			return processor;
		}

	}
}
