using System;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
	/// <summary>
	/// Event arguments for device information.
	/// </summary>
	public class DeviceInfoEventArgs : EventArgs
	{
		/// <summary>
		/// The device info. May be null.
		/// </summary>
		public DeviceInfo DeviceInfo { get; private set; }

		/// <summary>
		/// Standard constructor.
		/// </summary>
		/// <param name="deviceInfo">The device info.</param>
		public DeviceInfoEventArgs(DeviceInfo deviceInfo)
		{
			// The value is stored without any check, so handlers must allow for a null DeviceInfo.
			DeviceInfo = deviceInfo;
		}
	}
}
