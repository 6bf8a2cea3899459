using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Json;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
	/// <summary>
	/// Meter pairing options.
	/// </summary>
	public class PairingOptions
	{
		/// <summary>
		/// Is auto send enabled?
		/// </summary>
		public bool AutoSendEnabled { get; set; }
		/// <summary>
		/// Is sync date and time enabled?
		/// </summary>
		public bool SyncTimeEnabled { get; set; }
		/// <summary>
		/// The mac address of the associated meter.
		/// </summary>
		[JsonConverter(typeof(MacAddressJsonConverter))]
		public MacAddress MacAddress { get; set; }
	}
}
