    /*
     * Describes one device parameter: its type, a parameter value, a numeric value and an optional
     * preset DataProfile. The constructor sets all four, and the getters return them unchanged.
     * The parameter type is a public field, so other code can also assign it directly.
     */
    using Telvimex.AccuChekConnect.Core.Web.Model;
namespace Telvimex.AccuChekConnect.Core.Web.Api {
	public class DeviceParameter {
		protected DataProfile presetProfile;
		public rt_DeviceParameterType deviceParameterType;
		protected string parameterValue;
		/// <summary>
		/// The numeric value is kept as a string and is not parsed or checked here.
		/// </summary>
		protected string numericValue;
		
		public virtual string GetNumericValue() {
			return this.numericValue;
		}
		
		public virtual DataProfile GetPresetProfile() {
			return this.presetProfile;
		}
		
		public virtual rt_DeviceParameterType GetDeviceParameterType() {
			return this.deviceParameterType;
		}
		
		public virtual string GetParameterValue() {
			return this.parameterValue;
		}
		
		public DeviceParameter(DataProfile presetProfile, rt_DeviceParameterType deviceParameterType, string parameterValue, string numericValue) {
			this.numericValue = numericValue;
			this.presetProfile = presetProfile;
			this.deviceParameterType = deviceParameterType;
			this.parameterValue = parameterValue;
		}
	}
}
