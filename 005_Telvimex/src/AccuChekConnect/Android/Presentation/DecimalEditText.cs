using System.Globalization;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Edit text whose Text replaces periods with commas when the current UI culture uses a comma
    /// as its decimal separator.
    /// </summary>
	public class DecimalEditText : EditText
	{
		public DecimalEditText(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}
		public DecimalEditText(Context context) : base(context) {}
		public DecimalEditText(Context context, IAttributeSet attrs) : base(context, attrs) {}
		public DecimalEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {}

		/// <summary>
		/// Hides EditText.Text, so the replacement only applies when accessed through a
		/// DecimalEditText reference.
		/// </summary>
		public new string Text
		{
			get
			{
				const string decimalSeparatorCharacterInCurrentCulture = ",";
                // Under a comma-separator culture, "5.6" typed by the user is returned as "5,6" so
                // parsing with the current culture works.
                return CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator == decimalSeparatorCharacterInCurrentCulture ? 
                    base.Text.Replace(".", ",") : 
                    base.Text;
			}
			set { base.Text = value; }
		}
	}
}
