using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.Api {
	public class Device {
		
		//Serial Number for the Device, like '82838487'
		private readonly string _serialNumber;

		//et_DeviceModel elements, refer to element catalog
		private readonly et_DeviceModel _deviceModel;

		//Datetime set in the Device for its internal clock
		private readonly DateTimeWrapper _parameterDate;

		//Specifies whether device clock has been set with a valid date-time value
		private readonly bool _parameterDateSpecified;

		// DeviceParameters is a list of of device reference Pointers (ie. tuples)  used to return user-visible or user-modified device settings, preferences, or alerts
		private readonly DeviceParameters _deviceParameters;

		/// <summary>
		/// Leaves the clock date unset, so GetParameterDateSpecified returns false.
		/// </summary>
		public Device(string serialNumber, et_DeviceModel deviceModel, DeviceParameters deviceParameters) : this(serialNumber, deviceModel, null, deviceParameters) {
		}

		public Device(string serialNumber, et_DeviceModel deviceModel, DateTimeWrapper parameterDate, DeviceParameters deviceParameters) {
			_serialNumber = serialNumber;
			_deviceModel = deviceModel;
			_parameterDate = parameterDate;
			// Derived rather than passed in, so the flag can never disagree with whether a date
			// exists.
			_parameterDateSpecified = parameterDate != null;
			_deviceParameters = deviceParameters;
		}

		public virtual string GetSerialNumber() {
			return _serialNumber;
		}

		public virtual et_DeviceModel GetDeviceModel() {
			return _deviceModel;
		}

		public virtual DateTimeWrapper GetParameterDate() {
			return _parameterDate;
		}

		/// <summary>
		/// Check this before using GetParameterDate, which is null whenever it is false.
		/// </summary>
		public virtual bool GetParameterDateSpecified() {
			return _parameterDateSpecified;
		}

		public virtual DeviceParameters GetDeviceParameters() {
			return _deviceParameters;
		}
	}
}
