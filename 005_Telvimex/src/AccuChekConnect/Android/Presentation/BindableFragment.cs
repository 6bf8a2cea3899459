/*
 * Clears bindings when the fragment's view is destroyed, and disposes them only when the fragment
 * itself is destroyed.
 */
using AndroidX.Fragment.App;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
	public class BindableFragment : Fragment
	{
		protected AndroidBinder Bindings { get; } = new AndroidBinder();

		public override void OnDestroyView()
		{
			base.OnDestroyView();
			Bindings.Clear();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			Bindings.Dispose();
		}
	}
}
