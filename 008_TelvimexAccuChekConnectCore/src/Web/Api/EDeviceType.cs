/*
 * Wraps the three device type strings as shared instances. Unlike the sibling key classes, it can
 * map a string back to its instance through the All sequence.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	/// <summary>
	/// EDeviceType
	/// </summary>
	[DataContract]
	public sealed class EDeviceType {
		public static IEnumerable<EDeviceType> All {
			get {
				yield return EDeviceType.Bgmeter;
				yield return EDeviceType.Im;
				yield return EDeviceType.Insulinpump;
			}
		}

		[DataMember]
		private readonly string _value;
		
		/// <summary>
		/// The value of the DeviceType
		/// </summary>
		public string Value()
		{
			return _value;
		}

		internal EDeviceType(string v) {
			_value = v;
		}

		/// <summary>
		/// Scans All in order with a case-sensitive ordinal match and returns the first hit. An
		/// unknown, differently cased or null string yields null; FromValue("cdf.dev.im") returns
		/// Im.
		/// </summary>
		public static EDeviceType FromValue(string v)
		{
			foreach (var b in All) {
		      if (b._value.Equals(v)) {
		        return b;
		      }
		    }
		    return null;
		}

		public static readonly EDeviceType Bgmeter = new EDeviceType("cdf.dev.bgmeter");			
		public static readonly EDeviceType Im = new EDeviceType("cdf.dev.im");			
		public static readonly EDeviceType Insulinpump = new EDeviceType("cdf.dev.insulinpump");			
	}	
}
