/*
 * Maps true to Visible and false to Gone, so hidden views take no layout space.
 */
using Android.Views;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
	public static class BooleanToVisibilityTypeConverter
	{
		public static ViewStates Convert(bool value)
		{
			return value ? ViewStates.Visible : ViewStates.Gone;
		}
	}
}
