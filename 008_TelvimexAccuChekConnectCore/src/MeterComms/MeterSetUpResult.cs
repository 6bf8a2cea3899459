using Newtonsoft.Json;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Json;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
	/// <summary>
	/// The result of the meter set up capability,
	/// </summary>
	public class MeterSetUpResult
	{
		/// <summary>
		/// Is auto send enabled?
		/// </summary>
		public bool AutoSendEnabled { get; set; }
		/// <summary>
		/// Is sync date and time enabled?
		/// </summary>
		public bool SyncTimeEnabled { get; set; }
	}
}
