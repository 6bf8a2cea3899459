/*
 * Wraps two image MIME types as shared instances whose Value() returns the MIME string, such as
 * "image/png" for Png.
 */
using System.Runtime.Serialization;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	/// <summary>
	/// PictureType
	/// </summary>
	[DataContract]
	public sealed class PictureType {
		[DataMember]
		private readonly string _value;
		
		/// <summary>
		/// The value of the PictureType
		/// </summary>
		public string Value()
		{
			return _value;
		}

		internal PictureType(string v) {
			_value = v;
		}

		public static readonly PictureType Jpeg = new PictureType("image/jpeg");			
		public static readonly PictureType Png = new PictureType("image/png");			
	}	
}
