/*
 * Runs GATT service and characteristic discovery as awaitable steps by wrapping each completion
 * event in a TaskCompletionSource. DiscoverServiceAndCharacteristics first discovers services,
 * then each service's characteristics one after another, and stops at the first failure.
 * OnDeviceDisconnected completes whichever wait is current with a sentinel value, so a pending
 * discovery ends and reports false instead of waiting for its event.
 */
using System;
using System.Threading.Tasks;
using Telvimex.BLELib.Gatt;


namespace Telvimex.BLELib.Profile.Core
{
	public class DiscoverServiceHelper
	{
		/// <summary>
		/// Sentinel result, distinct from the 0 the discovery handlers set, that marks a step ended
		/// by disconnect.
		/// </summary>
		private const int DisconnectedOccured = -999999;
		protected IGattDevice CurrentDevice { get; set; }
		protected TaskCompletionSource<int> CurrentWaitingSource { get; set; }

		public DiscoverServiceHelper(IGattDevice device)
		{
			CurrentDevice = device;
		}

		public void OnDeviceDisconnected()
		{
			if (CurrentWaitingSource != null)
			{
				CurrentWaitingSource.TrySetResult(DisconnectedOccured);
			}
		}

		private TaskCompletionSource<int> GetTaskCompletionSource()
		{
			var cts = new TaskCompletionSource<int>();
			// Only the latest source is kept, so a disconnect ends just the step in progress.
			CurrentWaitingSource = cts;
			return cts;
		}

		public async Task<bool> DiscoverServiceAndCharacteristics()
		{
			var retVal = await discoverServices();
			// A null Services list after successful service discovery still yields true.
			if (retVal && CurrentDevice.Services != null)
			{
				foreach (IGattService service in CurrentDevice.Services)
				{
					retVal = await DiscoverCharacteristics(service);
					if (retVal.Equals(false)) break;
				}
			}
			return retVal;
		}


		async Task<bool> discoverServices()
		{
			var discoveryTaskCompletionSource = GetTaskCompletionSource();
			var serviceDiscoveryDelegate = new EventHandler<GattEventArgs>((sender, e) =>
			{
				discoveryTaskCompletionSource.TrySetResult(0);
			});
			// Subscribed before DiscoverServices is called so an event raised at once is not
			// missed. Because TrySetResult is used, a later event or a disconnect after completion
			// is ignored.
			CurrentDevice.ServicesDiscovered += serviceDiscoveryDelegate;
			CurrentDevice.DiscoverServices();
			var result = await discoveryTaskCompletionSource.Task;
			CurrentDevice.ServicesDiscovered -= serviceDiscoveryDelegate;
			return (DisconnectedOccured != result);
		}

		private async Task<bool> DiscoverCharacteristics(IGattService service)
		{
			// A null service counts as a failure and stops the loop over services.
			if (service == null) return false;
			var taskConpletionSource = GetTaskCompletionSource();
			var characterisitcsDelegate = new EventHandler((sender, e) =>
			{
				taskConpletionSource.TrySetResult(0);
			});
			service.CharacteristicsDiscovered += characterisitcsDelegate;
			service.DiscoverCharacteristics();
			var result = await taskConpletionSource.Task;
			service.CharacteristicsDiscovered -= characterisitcsDelegate;
			return (DisconnectedOccured != result);

		}
	}
}
