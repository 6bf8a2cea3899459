using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// A linear layout that keeps the bindings of its views to a view model and drops them when
    /// it is disposed.
    /// </summary>
    public class BindableLinearLayout : LinearLayout
    {
        protected AndroidBinder Bindings { get; } = new AndroidBinder();

        protected BindableLinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public BindableLinearLayout(Context context)
            : base(context)
        {
        }

        public BindableLinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Bindings.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
