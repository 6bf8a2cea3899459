#pragma warning disable 1591

namespace Telvimex.BLELib.Gatt.Droid {
	
	
	/// <summary>
	///  Wrapper class for all application resources.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		/// <summary>
		///  Wrapper class for Resource.Attribute.
		/// </summary>
		public class Attribute {
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		/// <summary>
		///  Wrapper class for Resource.String.
		/// </summary>
		public class String {
			
			// aapt resource value: 0x7f040000
			public static int library_name = 2130771968;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
