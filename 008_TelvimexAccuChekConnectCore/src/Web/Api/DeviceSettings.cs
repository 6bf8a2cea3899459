/*
 * Holds the list of devices in a settings block. GetDevice replaces a null list with an empty one
 * on first read.
 */
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Web.Api {
	public class DeviceSettings {
		private IList<Device> _device;

		public DeviceSettings(IList<Device> device) {
			_device = device;
		}

		public virtual IList<Device> GetDevice() {
			// The ??= pattern stores the new list, so later calls return the same instance and
			// devices added to it are kept.
			return _device ?? (_device = new List<Device>());
		}
	}
}
