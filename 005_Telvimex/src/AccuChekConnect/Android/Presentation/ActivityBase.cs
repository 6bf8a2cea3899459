using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Telvimex.AccuChekConnect.Android.Extensions;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// The base of the app's screens: <see cref="FragmentActivityBase"/> with result checks and data
    /// kept in a retained fragment across the activity's recreation.
    /// </summary>
    public abstract class ActivityBase : FragmentActivityBase
    {
        private const string DataFragmentTag = "ActivityBase.DataFragment";

        protected ActivityBase()
        {
        }

        protected ActivityBase(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Called after data was changed behind the screen's back (the debug menu); subclasses
        /// refresh what they show.
        /// </summary>
        protected virtual void AfterBackdoorInvoke()
        {
        }

        /// <summary>
        /// True when the result answers <paramref name="expectedRequestCode"/> with OK and, unless
        /// <paramref name="allowNullData"/>, carries data.
        /// </summary>
        protected static bool IsOkResult(int expectedRequestCode, int requestCode, Result resultCode, Intent data, bool allowNullData = false)
        {
            return requestCode == expectedRequestCode && resultCode == Result.Ok && (allowNullData || data != null);
        }

        /// <summary>
        /// The address a result carries under <paramref name="extraKey"/>, or null when it carries none.
        /// </summary>
        protected static System.Uri ExtractUri(string extraKey, Intent data)
        {
            var uri = data?.GetParcelableExtra(extraKey) as global::Android.Net.Uri;
            return uri?.ToSystem();
        }

        /// <summary>
        /// Keeps <paramref name="data"/> in a retained fragment, which outlives the activity when it
        /// is recreated.
        /// </summary>
        protected void SetFragmentData(object data)
        {
            var fragment = SupportFragmentManager.FindFragmentByTag(DataFragmentTag) as DataHolderFragment;
            if (fragment == null)
            {
                fragment = new DataHolderFragment { RetainInstance = true };
                SupportFragmentManager.BeginTransaction().Add(fragment, DataFragmentTag).Commit();
            }
            fragment.Data = data;
        }

        /// <summary>
        /// Calls <paramref name="onData"/> only when a retained fragment exists (the activity was
        /// recreated), with its data, or the default when the data is of another type.
        /// </summary>
        protected void GetFragmentDataMaybe<TData>(Action<TData> onData)
        {
            var fragment = SupportFragmentManager.FindFragmentByTag(DataFragmentTag) as DataHolderFragment;
            if (fragment != null)
            {
                onData(fragment.Data is TData data ? data : default(TData));
            }
        }

        private class DataHolderFragment : AndroidX.Fragment.App.Fragment
        {
            public object Data { get; set; }
        }
    }
}
