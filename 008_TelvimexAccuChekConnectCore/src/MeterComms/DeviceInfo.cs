using Telvimex.AccuChekConnect.Core.DomainModel.Meter;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
	/// <summary>
	/// Information regarding the meter.
	/// </summary>
	public class DeviceInfo
	{
		/// <summary>
		/// The meter name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// The model number.
		/// </summary>
		public string ModelNumber { get; set; }
		/// <summary>
		/// The serial number.
		/// </summary>
		public string SerialNumber { get; set; }
		/// <summary>
		/// The mac address of the device.
		/// </summary>
		public MacAddress MacAddress { get; set; }
		/// <summary>
		/// Was the meter found?
		/// </summary>
		public bool WasMeterFound { get; set; } = true;
	}
}
